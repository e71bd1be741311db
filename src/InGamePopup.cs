/*
 * Handles the in-game menu buttons after PopupManager's own handling: each recognised button plays
 * the same click sound, the main menu, restart and upgrade buttons close the popup with a load
 * action name, and the music and sound buttons toggle their state.
 */
using UnityEngine;

public class InGamePopup : PopupManager
{
	public override void Start()
	{
		base.Start();
	}

	public override void PerformClickActionsPopupManager(string buttonName)
	{
		base.PerformClickActionsPopupManager(buttonName);
		if (buttonName == "MainMenuButton")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1f, false);
			UnityEngine.Debug.Log("main Menu");
			base.ForceClosePopup("LoadTitleScreen");
		}
		if (buttonName == "RestartButton")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1f, false);
			UnityEngine.Debug.Log("Restart");
			base.ForceClosePopup("LoadGame");
		}
		if (buttonName == "MusicButton")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1f, false);
			SoundManager.ChangeMusicState();
		}
		if (buttonName == "SoundButton")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1f, false);
			SoundManager.ChangeFxState();
		}
		if (buttonName == "UpgradeButton")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1f, false);
			base.ForceClosePopup("LoadUpgrades");
		}
	}

	public override void OnDestroy()
	{
		// Saves the music and sound on/off states before the base cleanup, so toggles made in this
		// menu are kept.
		SaveManager.Save(SaveManager.SavedItems.FxVolume, SoundManager.fxOn);
		SaveManager.Save(SaveManager.SavedItems.MusicVolume, SoundManager.musicOn);
		base.OnDestroy();
	}
}
