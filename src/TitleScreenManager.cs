/*
 * Drives the title screen. On Start it moves itself out of camera view, records its name as the
 * old interface, and subscribes to loading, button and key events. Clicks play a button sound and
 * ask the game manager for the main game, the menu, settings or a popup. When the title screen
 * finishes loading, a saved first-run flag chooses between showing the menu once, then saving the
 * flag as false, and checking for a replay bonus. Handlers are removed again through
 * DisableInterface, which runs on destroy and before the main game loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitleScreenManager : MonoBehaviour
{
	private bool firstRun;

	// Use this for initialization
	void Start ()
	{
		Debug.Log ("Start Title Screen");
		//move out of camera view
		transform.position = new Vector3(0 , 100 , 0);

		ProjectReferences.oldInterface = gameObject.name;

		// TitleScreenLoadingDone removes itself after its first call, so it handles at most one
		// loading event per Start.
		LoadingEvents.onNewInterfaceLoadingDone += new LoadingEvents.NewInterfaceLoading(TitleScreenLoadingDone);
		EnableInterface();
	}

	// Update is called once per frame
	void Update ()
	{

	}

	void OnDsable()
	{
		DisableInterface();
	}

	void OnDestroy()
	{
		DisableInterface();
	}

	public void EnableInterface()
	{
		Debug.Log("EnableTitleScreen");

		ButtonEvents.onButtonClick += new ButtonEvents.ButtonClicked(PerformClickActionsTItleScreen);
		KeyEvents.onKeyPressed += new KeyEvents.KeyPressed(KeyPressedEventHandler);
	}

	public void DisableInterface()
	{
		Debug.Log ("DISABLE TITLE SCREEN");
		// Removal with a new delegate works because delegates compare equal by target and method;
		// removing one that is not subscribed does nothing.
		ButtonEvents.onButtonClick -= new ButtonEvents.ButtonClicked(PerformClickActionsTItleScreen);
		KeyEvents.onKeyPressed -= new KeyEvents.KeyPressed(KeyPressedEventHandler);

		LoadingEvents.onNewInterfaceLoadingDone -= new LoadingEvents.NewInterfaceLoading(TitleScreenLoadingDone);
	}

	private void TitleScreenLoadingDone(GameObject currentInterface)
	{
		Debug.Log("titlescreen loading done");
		// The event fires for any loaded interface; only TitleScreen is acted on, but the handler
		// is removed either way.
		if (currentInterface.name == "TitleScreen")
		{
			SaveManager.Load(SaveManager.SavedItems.FirstRun , out firstRun,true);

			if(firstRun)
				{
				ProjectReferences.GameManagerRef.ShowMenu(gameObject);
				
				firstRun = false;
				
				SaveManager.Save(SaveManager.SavedItems.FirstRun , firstRun);
				}
			else
				{
				ProjectReferences.GameManagerRef.CheckForReplayBonus();
				}
		}
		
		LoadingEvents.onNewInterfaceLoadingDone -= new LoadingEvents.NewInterfaceLoading(TitleScreenLoadingDone);
	}

	private void KeyPressedEventHandler(KeyCode keyName)
	{
		// Escape opens the exit popup only while the input manager's main camera is the GUI
		// camera.
		if ((ProjectReferences.InputManagerRef.mainCamera == ProjectReferences.guiCameraRef) && (keyName == KeyCode.Escape))
		{
			ProjectReferences.GameManagerRef.LoadPopup("ExitPopup" , string.Empty , string.Empty , null);
		}
	}
	
	private void PerformClickActionsTItleScreen(string buttonName)
	{
		Debug.Log("title:" + buttonName);

		if (buttonName == "FreeStuffButton")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3" , 1 , false);
			ProjectReferences.GameManagerRef.LoadPopup("NotEnoughMoneyPopup" , string.Empty , string.Empty , null);
		}
		
		if (buttonName == "PlayButton")
		{
			// Unsubscribed first so further clicks and keys are not handled while the main game
			// loads. Both branches load it immediately; cloudDataLoaded changes only the log
			// message.
			DisableInterface();
			
			ProjectReferences.SoundManagerRef.AddFxSound("Button3" , 1 , false);
			
			if(ProjectReferences.cloudDataLoaded)
				{
				Debug.Log("cloud data loaded");
				ProjectReferences.GameManagerRef.LoadMainGame();
				}
			else
				{
				Debug.Log("wait for cloud");
				ProjectReferences.GameManagerRef.LoadMainGame();
				}
		}
		
		if (buttonName == "ButtonMenu")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3" , 1 , false);
			ProjectReferences.GameManagerRef.ShowMenu(gameObject);
		}

		if (buttonName == "SettingsButton")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3" , 1 , false);
			ProjectReferences.GameManagerRef.LoadInterface("Settings");
		}
	}

	/// <summary>
	/// Polls once per frame until cloudDataLoaded is set, then hides the loading indicator and
	/// loads the main game.
	/// </summary>
	IEnumerator WaitForSave()
	{
		while (!ProjectReferences.cloudDataLoaded)
		{
			yield return null;
		}
		
		ProjectReferences.cloudDataLoaded = true;
		GeneralFunctions.StopLoadingIndicator();
		ProjectReferences.GameManagerRef.LoadMainGame();
	}

	void ForceStart()
	{
		ProjectReferences.LoadLocalSave();
		ProjectReferences.cloudDataLoaded = true;
	}
	
	/// <summary>
	/// Removes its own handler, hides the indicator, restores input handling and shows the menu.
	/// </summary>
	void AllLoaded()
	{
		GeneralEvents.onAllDone -= new GeneralEvents.AllDone(AllLoaded);
		GeneralFunctions.StopLoadingIndicator();
		EnableInterface();
		ProjectReferences.GameManagerRef.ShowMenu(gameObject);
	}

	/// <summary>
	/// Same cleanup as AllLoaded, but without showing the menu.
	/// </summary>
	void ErrorOnFacebookCall(string message)
	{
		GeneralEvents.onAllDone -= new GeneralEvents.AllDone(AllLoaded);
		GeneralFunctions.StopLoadingIndicator();
		EnableInterface();
	}
}
