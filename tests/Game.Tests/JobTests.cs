/*
 * Plays the game's jobs through GameRun: each test seeds saved values, feeds a command script to a
 * fresh host process and checks the printed "NAME: value" lines and the PlayerPrefs text the game
 * wrote. PopupJobTests instead runs the game inside the test process, registering the scenes,
 * stepping frames with Application.RunFrame and raising clicks and key presses directly. It shares
 * static engine state such as PlayerPrefs, so it sits in the "InProcess" collection, whose tests
 * xUnit never runs in parallel with each other.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The player's jobs (see jobs.md), each played through the host as a player would.</summary>
public class JobTests
{
	/// <summary>
	/// Saved entry that stores showTutorial as the int 0; the runs that press PlayButton seed it.
	/// </summary>
	const string NoTutorial = "i showTutorial 0";
	/// <summary>The daily bonus was paid today, so a later title load shows no BonusPopup.</summary>
	static readonly string BonusPaidToday = "s sysString " + DateTime.Now.ToBinary();

	/// <summary>Every shown value of NAME, in order.</summary>
	static string[] All(string output, string name)
	{
		// Shown keeps only the last match; this keeps every match in order, so a test can compare
		// the sequence of values across several show commands.
		return output.Split('\n').Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2).TrimEnd('\r')).ToArray();
	}

	[Fact] // job 1
	public void StartClosesTheAdLoadsTheTitleThroughTheTransitionLoopsMusicAndMarksFirstRunOnce()
	{
		GameRun run = new GameRun();
		string output = run.Play("wait 2; show; click SettingsButton; wait 1; click CloseButtonSettings; wait 1; show");
		// IndexOf gives -1 for a missing line; since ad must be at least 0 and each later index
		// must be larger, all four lines must be present and in this order.
		int ad = output.IndexOf("Ads closed"), cover = output.IndexOf("Loading transition: cover"), uncover = output.IndexOf("Loading transition: uncover");
		Assert.True(ad >= 0 && ad < cover && cover < uncover && uncover < output.IndexOf("interface loaded-> TitleScreen"));
		Assert.Contains("ADD LOOP SOUND MainSound", output);
		Assert.Contains("START LOOP SOUND", output);
		Assert.Equal(new[] { "TitleScreen", "TitleScreen" }, All(output, "interface"));
		// Exactly one line, although the title screen is reached twice in this run.
		Assert.Single(output.Split('\n'), l => l.StartsWith("FirstRun value saved"));
		// Saves reads the file itself, so this also requires that the game called
		// PlayerPrefs.Save.
		Assert.Contains("i\tFirstRun\t0", run.Saves());
	}

	[Fact] // job 2
	public void PlayButtonLoadsMainSceneAndStartsARunWithTheCarResetTheTimerAndTheHud()
	{
		string output = new GameRun().Saved(NoTutorial).Play("wait 2; click PlayButton; wait 1.5; show");
		Assert.Contains("level: MainScene", output);
		// The car's x comes first in its shown position; the run starts in lane -1.
		Assert.Contains("car: -1,", output);
		Assert.Equal("0", GameRun.Shown(output, "CoinText"));
		Assert.Equal("100", GameRun.Shown(output, "HealthText"));
		// The timer counts down, so the range leaves room for the frames between the click and the
		// show.
		Assert.InRange(int.Parse(GameRun.Shown(output, "TimeText")), 18, 19);
		Assert.InRange(int.Parse(GameRun.Shown(output, "DistanceText")), 1, 30);
	}

	[Fact] // job 4
	public void DrivingBuildsSpeedAndMeetsBotsObstaclesAndBonusesWhileTheHudCounts()
	{
		// A long timer and a large life keep the run going through all 18 seconds of waits.
		string output = new GameRun().Saved(NoTutorial, "f MaxTime 60", "f MaxLife 1000").Play("wait 2; click PlayButton; wait 1; show; wait 1; show; wait 1; show; wait 15; show");
		int[] distance = All(output, "DistanceText").Select(int.Parse).ToArray();
		// Each one-second step must cover more distance than the one before, e.g. 10, 25, 45 gives
		// steps of 15 and 20.
		Assert.True(distance[2] - distance[1] > distance[1] - distance[0] && distance[1] - distance[0] > 0);
		Assert.True(int.Parse(GameRun.Shown(output, "CoinText")) > 0);
		// Health below the seeded 1000 shows that something was hit.
		Assert.True(int.Parse(GameRun.Shown(output, "HealthText")) < 1000);
		Assert.True(int.Parse(GameRun.Shown(output, "TimeText")) < 57);
	}

	[Fact] // job 5
	public void ArrowKeysAndTheSteeringButtonsChangeLaneAndTheEdgesHold()
	{
		string output = new GameRun().Saved(NoTutorial).Play("wait 2; click PlayButton; wait 1; show; key LeftArrow; key LeftArrow; show; "
			+ "click ButtonDr; click ButtonDr; click ButtonDr; show; click ButtonDr; click ButtonSt; show; key RightArrow; show");
		// Lanes step by 2 from -3 to 3: two LeftArrows go -1 to -3 and the second one holds at the
		// edge; three ButtonDr clicks go -3, -1, 1, 3; the fourth holds at 3, ButtonSt goes to 1,
		// and RightArrow goes back to 3.
		Assert.Equal(new[] { "-1", "-3", "3", "1", "3" }, All(output, "car").Select(car => car.Split(',')[0]));
	}

	[Fact] // job 9
	public void EachLevelDistanceRaisesTheLevelAndShowsIt()
	{
		// An acceleration of 100 lets the run pass 1000 distance within 24 seconds.
		string output = new GameRun().Saved(NoTutorial, "f MaxTime 60", "f MaxLife 1000", "f Acceleration 100").Play("wait 2; click PlayButton; wait 10; show; wait 14; show");
		// Cutting at the last echoed "> show" keeps only the first show, which must print no
		// InfoBarText yet.
		Assert.Null(GameRun.Shown(output.Substring(0, output.LastIndexOf("> show")), "InfoBarText"));
		Assert.Equal("Level 1", GameRun.Shown(output, "InfoBarText"));
		Assert.True(int.Parse(GameRun.Shown(output, "DistanceText")) >= 1000);
	}

	[Fact] // job 10
	public void TimeOutOrLostLifeEndsTheRunOnGameOverWhichSavesScoreAndCoinsAndHelpsTheFirstTime()
	{
		// A 3-second timer ends the run; 7 saved coins let the test check the sum below.
		GameRun run = new GameRun().Saved(NoTutorial, "f MaxTime 3", "i Coins 7");
		string output = run.Play("wait 2; click PlayButton; wait 4; show; wait 6; show");
		Assert.Equal(new[] { "none", "GameOver" }, All(output, "interface"));
		string distance = GameRun.Shown(output, "DistanceText");
		int levelCoins = int.Parse(GameRun.Shown(output, "CoinsLevel"));
		// The total is the saved 7 plus the coins of this run; 5 coins picked up would show "12".
		Assert.Equal((7 + levelCoins).ToString(), GameRun.Shown(output, "CoinValueText"));
		Assert.Equal("0", GameRun.Shown(output, "LevelText"));
		Assert.StartsWith("Use your coins to upgrade", GameRun.Shown(output, "HelpTextNew"));
		// The trailing "\n" requires TotalScore to equal the shown distance exactly, as written in
		// PlayerPrefs' float format.
		Assert.Contains("f\tTotalScore\t" + distance + "\n", run.Saves());
		Assert.Contains("i\tCoins\t" + (7 + levelCoins) + "\n", run.Saves());

		// Here the run ends through MaxLife 20 instead of the timer; with FirstUpgrade already 1,
		// no help text appears.
		output = new GameRun().Saved(NoTutorial, "f MaxLife 20", "i FirstUpgrade 1").Play("wait 2; click PlayButton; wait 12; show");
		Assert.Contains("interface: GameOver", output);
		Assert.Null(GameRun.Shown(output, "HelpTextNew"));
	}

	[Fact] // job 10, in French
	public void GameOverInFrenchShowsItsValuesAndMainMenuReturnsToTheTitle()
	{
		// The seeded language is 1, which this test checks in French.
		string output = new GameRun().Saved("i CurrentLanguage 1", "i showTutorial 0", "f MaxTime 3")
			.Play("wait 3; click PlayButton; wait 12; show; click MainMenuButton; wait 3; show");
		Assert.Contains("interface: GameOver", output);
		Assert.NotNull(GameRun.Shown(output, "DistanceText"));
		Assert.Equal("TitleScreen", GameRun.Shown(output, "interface"));
	}

	/// <summary>
	/// Reaches GameOver only when the run is seeded with a short MaxTime.
	/// </summary>
	const string ToGameOver = "click PlayButton; wait 10; ";

	[Fact] // job 11
	public void GameOverButtonsRestartGoToTitleOrUpgradesAndDismissTheHelp()
	{
		// BonusPaidToday keeps a BonusPopup from opening on each return to the title screen, where
		// MainMenuButton, Escape and UpgradeButton are clicked.
		string output = new GameRun().Saved(NoTutorial, BonusPaidToday, "f MaxTime 3", "f Acceleration 100").Play("wait 2; " + ToGameOver + "show; click UpgradesHelpBg; wait 0.5; show; "
			+ "click RestartButton; wait 1; show; wait 5; click MainMenuButton; wait 1; show; " + ToGameOver + "key Escape; wait 1; show; " + ToGameOver + "click UpgradeButton; wait 1; show");
		Assert.Equal(new[] { "GameOver", "GameOver", "none", "TitleScreen", "TitleScreen", "Upgrades" }, All(output, "interface"));
		// The help shows once: clicking UpgradesHelpBg dismisses it, and later GameOvers in the
		// same run do not bring it back.
		Assert.Single(All(output, "HelpTextNew"));
	}

	[Fact] // job 12
	public void InGameMenuPausesTogglesAndSavesSoundAndRestartsOrLeaves()
	{
		GameRun run = new GameRun().Saved(NoTutorial, BonusPaidToday);
		string output = run.Play("wait 2; click PlayButton; wait 1; key Escape; wait 1; show; wait 2; show; click MusicButton; click SoundButton; click CloseButton; wait 2; show; "
			+ "click MenuButton; wait 1; click RestartButton; wait 1; show; click MenuButton; wait 1; click MainMenuButton; wait 1; show; "
			+ "click PlayButton; wait 1; click MenuButton; wait 1; click UpgradeButton; wait 1; show");
		// Escape opens InGameMenu; CloseButton and the later menu buttons leave no popup open.
		Assert.Equal(new[] { "InGameMenu", "InGameMenu", "none", "none", "none", "none" }, All(output, "popup"));
		string[] time = All(output, "TimeText");
		// The timer is frozen while the menu is open.
		Assert.Equal(time[0], time[1]);
		// After closing, the timer counts down again: 2 seconds take it down by 1 to 3.
		Assert.InRange(int.Parse(time[1]) - int.Parse(time[2]), 1, 3);
		// Restart resets the timer above where it had fallen.
		Assert.True(int.Parse(time[3]) > int.Parse(time[2]));
		Assert.Equal(new[] { "none", "none", "none", "none", "TitleScreen", "Upgrades" }, All(output, "interface"));
		// Turning music and sound off saves both volumes as 0.
		Assert.Contains("i\tMusicVolume\t0", run.Saves());
		Assert.Contains("i\tFxVolume\t0", run.Saves());
	}

	[Fact] // job 13
	public void UpgradesBuyAndSellAtRisingPricesAskForCoinsAndSave()
	{
		const string ToUpgrades = "click PlayButton; wait 1; click MenuButton; wait 1; click UpgradeButton; wait 1; ";
		GameRun run = new GameRun().Saved(NoTutorial, BonusPaidToday, "i Coins 50");
		// The three Remove clicks come before any purchase.
		string output = run.Play("wait 2; " + ToUpgrades + "click RemoveTime; click RemoveLife; click RemoveAcc; click AddAcc; click AddTime; click AddTime; click AddLife; show; click AddAcc; wait 1; show; "
			+ "click CloseButton; wait 1; click RemoveAcc; click RemoveTime; show; key Escape; wait 1; show; "
			+ ToUpgrades + "click CloseButtonUpgrades; wait 1; show; " + ToUpgrades + "click PlayGameButton; wait 1; show");
		// 50 coins buy one Acc, two Time and one Life, leaving 4; the next AddAcc costs 21, more
		// than 4, so NotEnoughMoneyPopup opens; selling one Acc and one Time brings the coins to
		// 25 and lowers both prices.
		Assert.Equal(new[] { "4", "4", "25" }, All(output, "CoinValueTextUpgrades").Take(3));
		Assert.Equal(new[] { "22 $", "22 $", "16 $" }, All(output, "TimeValueText").Take(3));
		Assert.Equal(new[] { "11 $", "11 $", "11 $" }, All(output, "HealthValueText").Take(3));
		Assert.Equal(new[] { "21 $", "21 $", "15 $" }, All(output, "AccValueText").Take(3));
		Assert.Equal(new[] { "none", "NotEnoughMoneyPopup", "none" }, All(output, "popup").Take(3));
		Assert.Equal(new[] { "TitleScreen", "TitleScreen", "none" }, All(output, "interface").Skip(3));
		Assert.Equal("Time", GameRun.Shown(output.Substring(0, output.IndexOf("key Escape")), "TimeTextNew"));
		string saves = run.Saves();
		// The saves text is the failure message, so a mismatch shows what was written.
		Assert.True(saves.Contains("f\tMaxTime\t21\n") && saves.Contains("f\tMaxLife\t101\n") && saves.Contains("f\tAcceleration\t10\n") && saves.Contains("i\tCoins\t25\n"), saves);
	}

	[Fact] // job 14, in French
	public void SettingsToggleMusicAndSoundReTextTheScreenByLanguageAndSaveOnClose()
	{
		GameRun run = new GameRun().Saved("i CurrentLanguage 1", BonusPaidToday);
		string output = run.Play("wait 2; click SettingsButton; wait 1; show; click MusicButtonSettings; click SoundButtonSettings; show; click NextLanguageButton; show; "
			+ "click PreviousLanguageButton; click PreviousLanguageButton; show; click CloseButtonSettings; wait 1; show; click SettingsButton; wait 1; show; key Escape; wait 1; show");
		// Starting in French, Next goes to Spanish and two Previous clicks reach English; the
		// French labels put a no-break space before the colon.
		Assert.Equal(new[] { "Musique\u00a0: activée", "Musique\u00a0: désactivée", "Música: desactivada", "Music: Off", "Music: Off" }, All(output, "MusicButtonTextNew"));
		Assert.Equal(new[] { "Son\u00a0: activé", "Son\u00a0: désactivé", "Sonido: desactivado", "Sound: Off", "Sound: Off" }, All(output, "SoundButtonTextNew"));
		Assert.Equal(new[] { "Settings", "Settings", "Settings", "Settings", "TitleScreen", "Settings", "TitleScreen" }, All(output, "interface"));
		string saves = run.Saves();
		// Closing settings saves the language reached, English at index 0.
		Assert.True(saves.Contains("i\tCurrentLanguage\t0\n") && saves.Contains("i\tMusicVolume\t0\n") && saves.Contains("i\tFxVolume\t0\n"), saves);
	}

	[Fact] // job 15
	public void EscapeOnTheTitleAsksToExitAndExitQuitsWhileCloseOrEscapeReturns()
	{
		// Escape opens ExitPopup, CloseButton or a second Escape closes it, and ExitButton finally
		// quits.
		string output = new GameRun().Play("wait 2; key Escape; wait 1; show; click CloseButton; wait 1; show; key Escape; wait 1; key Escape; wait 1; show; key Escape; wait 1; click ExitButton; wait 1; show");
		Assert.Equal(new[] { "ExitPopup", "none", "none" }, All(output, "popup"));
		Assert.Equal("Do you want to exit the game?", GameRun.Shown(output, "PopupTextNew").Trim());
		Assert.Equal("Yes", GameRun.Shown(output, "ExitButtonTextNew").Trim());
		// The quit line is the last output, so no appended quit command runs after it.
		Assert.EndsWith("application quit\n", output);
	}

	[Fact] // job 16
	public void FreeStuffOpensTheMoneyPopupWhichClosesOrOpensTheShop()
	{
		string output = new GameRun().Play("wait 2; click FreeStuffButton; wait 1; show; click CloseButton; wait 1; show; click FreeStuffButton; wait 1; click ShopButton_Popup; wait 1; show");
		Assert.Equal(new[] { "NotEnoughMoneyPopup", "none", "none" }, All(output, "popup"));
		Assert.Equal(new[] { "TitleScreen", "TitleScreen", "Shop" }, All(output, "interface"));
	}
}

/// <summary>Job 18: nothing in the UI opens these popups, so the game runs here and the test opens them.</summary>
[Collection("InProcess")]
public class PopupJobTests
{
	/// <summary>
	/// Steps 60 frames for each second asked; Frames(1.5) runs frames 0 to 89, 90 in all.
	/// </summary>
	static void Frames(float seconds)
	{
		for (int i = 0; i < seconds * 60; i++)
			Application.RunFrame();
	}

	static string Popup()
	{
		// Reports the name of the first PopupManager found, or "none" when no popup is open.
		PopupManager[] popups = (PopupManager[])UnityEngine.Object.FindObjectsOfType(typeof(PopupManager));
		return popups.Length > 0 ? popups[0].name : "none";
	}

	[Fact] // job 18
	public void GenericPopupShowsItsMessageAndGoesBackToItsParentOrClosesAndInfoPopupCloses()
	{
		// A fresh save folder per run, as GameRun gives each host.
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
		// Clears the values held in memory; after loading them from the file first when nothing
		// had been loaded yet.
		PlayerPrefs.DeleteAll();
		// Both scene builders must be registered before LoadLevel can build the title screen.
		Application.RegisterScene("TitleScreen", Program.BuildTitleScreen);
		Application.RegisterScene("MainScene", Program.BuildMainScene);
		Application.LoadLevel("TitleScreen");
		Frames(2);
		Sprite picture = new Sprite();
		// Opens a GenericPopup with a parent popup name, a message and a picture, each checked
		// below.
		ProjectReferences.GameManagerRef.LoadPopup("GenericPopup", "ExitPopup", "Well done", picture);
		Frames(1);
		Assert.Equal("GenericPopup", Popup());
		Assert.Equal("Well done", GameObject.Find("PopupText").GetComponent<BitmapFontLabel>().text);
		Assert.Same(picture, GameObject.Find("AchievementHolder").GetComponent<SpriteRenderer>().sprite);
		// Closing returns to the named parent, ExitPopup, which Escape then closes.
		ButtonEvents.TriggerClickEvent("CloseButton");
		Frames(1);
		Assert.Equal("ExitPopup", Popup());
		KeyEvents.TriggerKeyPressedEvent(KeyCode.Escape);
		Frames(1);
		Assert.Equal("none", Popup());

		// With no parent and no picture, Escape closes the popup outright and no AchievementHolder
		// exists.
		ProjectReferences.GameManagerRef.LoadPopup("GenericPopup", "", "Bye", null);
		Frames(1);
		Assert.Null(GameObject.Find("AchievementHolder"));
		KeyEvents.TriggerKeyPressedEvent(KeyCode.Escape);
		Frames(1);
		Assert.Equal("none", Popup());

		ProjectReferences.GameManagerRef.LoadPopup("InfoPopup");
		Frames(1);
		Assert.Equal("InfoPopup", Popup());
		ButtonEvents.TriggerClickEvent("CloseButton");
		Frames(1);
		Assert.Equal("none", Popup());
		// Once the popups are gone, input is routed through the GUI camera again.
		Assert.Same(ProjectReferences.guiCameraRef, ProjectReferences.InputManagerRef.mainCamera);
	}
}
