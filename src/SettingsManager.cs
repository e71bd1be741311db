/*
 * Drives the settings screen. On Start it finds the music and sound TextMesh labels by object
 * name, fills them for the current on/off states, finds the current language's index and
 * subscribes to the static button and key events. Clicks toggle music or effects, step through
 * languages or close; closing, like Escape, loads the title screen and persists settings through
 * SaveManager. OnDestroy unsubscribes, so the static events keep no handler of a destroyed object.
 */
using UnityEngine;
using System;

public class SettingsManager : MonoBehaviour {
    
        /// <summary>
        /// Both labels are looked up in Start and stay null until then.
        /// </summary>
        private TextMesh musicButtonRefText;
    private TextMesh soundButtonRefText;

    private bool useTextMesh;
    private Sprite[] Sprites;
    /// <summary>
    /// Holds all SuportedLanguages members in declaration order; currentLanguageIndex indexes into
    /// it, and both are set in SetInitialLanguage.
    /// </summary>
    private Array values;
    private int currentLanguageIndex;

    // Use this for initialization
    void Start()
    {
        // GameObject.Find only returns active objects, so each label object must be active when
        // Start runs, or GetComponent is called on null.
        musicButtonRefText = GameObject.Find("MusicButtonTextNew").GetComponent<TextMesh>();
        soundButtonRefText = GameObject.Find("SoundButtonTextNew").GetComponent<TextMesh>();

        transform.position = new Vector3(0, 100f, 0);
        ChangeMusicButtonStates();
        ChangeSoundButtonStates();

        // Must run before any language click, since those read values.Length.
        SetInitialLanguage();

        EnableInterface();
    }

    

    public void EnableInterface()
    {

        Debug.Log("Enable Upgrades add click actions");
        // Delegate += adds a new entry per call, so calling EnableInterface twice makes each click
        // run twice until it is removed twice.
        ButtonEvents.onButtonClick += PerformClickActions;
        KeyEvents.onKeyPressed += KeyPressedEventHandler;
    }

    public void DisableInterface()
    {
        Debug.Log("DISABLE Upgrades remove click actions");
        ButtonEvents.onButtonClick -= PerformClickActions;
        KeyEvents.onKeyPressed -= KeyPressedEventHandler;
    }

    void OnDestroy()
    {
        DisableInterface();
    }

    private void KeyPressedEventHandler(KeyCode keycode)
    {
        // Escape is handled only while the input manager's main camera is the GUI camera.
        if (ProjectReferences.InputManagerRef.mainCamera == ProjectReferences.guiCameraRef)
        {
            if (keycode == KeyCode.Escape)
            {
                ProjectReferences.GameManagerRef.LoadTitleScreen();
                SaveValues();
            }
        }

    }

    private void ChangeMusicButtonStates()
    {
        Debug.Log("change music button states");
        // Set to true here, so the text branches below always run.
        useTextMesh = true;

        musicButtonRefText.gameObject.SetActive(true);
        soundButtonRefText.gameObject.SetActive(true);
        musicButtonRefText.characterSize = 0.1f;
        soundButtonRefText.characterSize = 0.1f;

        if (SoundManager.musicOn == true)
        {
            if (useTextMesh == true)
            {
                TextManager.GetTextToMatchCollider(TextIds.musicOn_id, musicButtonRefText);
            }
        }
        else
        {
            if (useTextMesh == true)
            {
                TextManager.GetTextToMatchCollider(TextIds.musicOff_id, musicButtonRefText);
            }
        }
    }

    private void ChangeSoundButtonStates()
    {
        useTextMesh = true;

        musicButtonRefText.gameObject.SetActive(true);
        soundButtonRefText.gameObject.SetActive(true);

        if (SoundManager.fxOn == true)
        {
            if (useTextMesh == true)
            {
                TextManager.GetTextToMatchCollider(TextIds.soundOn_id, soundButtonRefText);
            }
        }
        else
        {
            if (useTextMesh == true)
            {
                TextManager.GetTextToMatchCollider(TextIds.soundOff_id, soundButtonRefText);
            }
        }
    }

    private void SetInitialLanguage()
    {
        values = Enum.GetValues(typeof(SuportedLanguages));
        // Matches by name string; if no member matches, the index keeps its prior value, which is
        // 0 on the first Start.
        for (int i = 0; i < values.Length; i++)
        {
            if (values.GetValue(i).ToString() == TextManager.currentLanguage.ToString())
            {
                currentLanguageIndex = i;
            }
        }
    }

    /// <summary>
    /// Each button name is tested separately; only the matching branch does anything.
    /// </summary>
    private void PerformClickActions(string buttonName)
    {
        if (buttonName == "CloseButtonSettings")
        {
            ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1, false);
            ProjectReferences.GameManagerRef.LoadTitleScreen();
            SaveValues();
        }
        if (buttonName == "MusicButtonSettings")
        {
            ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1, false);
            SoundManager.ChangeMusicState();
            ChangeMusicButtonStates();
        }
        if (buttonName == "SoundButtonSettings")
        {
            ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1, false);
            SoundManager.ChangeFxState();
            ChangeSoundButtonStates();
        }

        if (buttonName == "PreviousLanguageButton")
        {
            ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1, false);
            currentLanguageIndex -= 1;
            // Wraps backwards: with three languages, index 0 steps to -1 and becomes 2.
            if (currentLanguageIndex < 0)
            {
                currentLanguageIndex = values.Length - 1;
            }
            TextManager.currentLanguage = (SuportedLanguages)values.GetValue(currentLanguageIndex);
            // Both labels are refilled after the language changes.
            ChangeMusicButtonStates();
            ChangeSoundButtonStates();
        }
        if (buttonName == "NextLanguageButton")
        {
            ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1, false);
            currentLanguageIndex += 1;
            // Wraps forwards: with three languages, index 2 steps to 3 and becomes 0.
            if (currentLanguageIndex >= values.Length)
            {
                currentLanguageIndex = 0;
            }
            TextManager.currentLanguage = (SuportedLanguages)values.GetValue(currentLanguageIndex);
            UpdateFlag();
            ChangeMusicButtonStates();
            ChangeSoundButtonStates();
        }
    }

    private void SaveValues()
    {
        // The FxVolume and MusicVolume keys hold on/off booleans, not a level.
        SaveManager.Save(SaveManager.SavedItems.FxVolume, SoundManager.fxOn);
        SaveManager.Save(SaveManager.SavedItems.MusicVolume, SoundManager.musicOn);

        //Guarda el idioma en el que estamos
        SaveManager.Save(SaveManager.SavedItems.CurrentLanguage, (int)TextManager.currentLanguage);

        //Si no se ha cambiado el valor del bool y el idioma del dispositivo es distinto del actual,
        //lo cambiamos y lo guardamos
        bool languageChanged = false;
        // Passing false as the default means a missing key is created as false here.
        SaveManager.Load(SaveManager.SavedItems.LanguageChanged, out languageChanged, languageChanged);
        // Example: the first save after choosing a language other than the device's loads false,
        // finds them different and stores true; nothing here resets it, so it stays true even if
        // the device language is chosen again.
        if (!languageChanged && TextManager.currentLanguage != LanguageDetection.GetDeviceLanguage())
        {
            languageChanged = true;
            SaveManager.Save(SaveManager.SavedItems.LanguageChanged, languageChanged);
        }
    }

    private void UpdateFlag()
    {

    }
}
