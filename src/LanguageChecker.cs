/*
 * Previews one text item on this object's TextMesh. Start loads the game text and records the
 * mesh's character size, and each Update passes the item, the font and that size to TextManager.
 * With autoChangeLanguage set, a repeating timer steps TextManager's shared language; otherwise
 * the inspector's currentLanguage is copied there every frame.
 */
using UnityEngine;

/// <summary>
/// Languages.
/// EN, FR, ES, DE, IT, RU, JA, KO, ZH
/// English, French, Spanish, German, Italian, Russian, Japanese, Korean, Chinese
///
/// SV swedish
/// TH thai
/// PL polish
/// PT portuguese
/// AR arabic
/// </summary>

public class LanguageChecker : MonoBehaviour
{
    public TextIds currentTextId;
    public Font font;
    public SuportedLanguages currentLanguage;
    public bool cutText = false;
    public float cutTextAt = 8.5f;
    public bool autoChangeLanguage = true;
    public int speed = 1; //seconds

    private float characterSize;

    private bool languageCycleStarted = false;
    private int languageIndex = 0;

    void Start()
    {
        //load game text from xml
        TextManager.ReadXML("GameTextXML");

        // Read only once, so the size passed every frame stays the mesh's starting value.
        characterSize = gameObject.GetComponent<TextMesh>().characterSize;
    }

    void Update()
    {
        //changing language
        if (autoChangeLanguage)
        {
            if (languageCycleStarted == false)
            {
                languageCycleStarted = true;
                // The flag keeps this from being scheduled again every frame, and the first step
                // fires after speed seconds.
                InvokeRepeating("ChangeLanguage", speed, speed);
            }
        }
        else
        {
            TextManager.currentLanguage = currentLanguage;
        }

        //show text
        if (cutText)
        {
            TextManager.GetTextWithFormatedMeshLanguageChecker(currentTextId, gameObject.GetComponent<TextMesh>(), font, characterSize, cutTextAt);
        }
        else
        {
            TextManager.GetTextWithFormatedMeshLanguageChecker(currentTextId, gameObject.GetComponent<TextMesh>(), font, characterSize, 0);
        }        
    }

    void ChangeLanguage()
    {
        languageIndex++;
        // Wraps after AR (13), so the steps run 1, 2 … 13, 0, 1.
        if(languageIndex>(int)SuportedLanguages.AR)
        {
            languageIndex = 0;
        }


        TextManager.currentLanguage = (SuportedLanguages)languageIndex;
        currentLanguage = TextManager.currentLanguage;
    }
}
