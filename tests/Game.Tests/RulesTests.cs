/*
 * Checks single game parts inside the test process, one test at a time in the InProcess
 * collection, because SaveManager, TextManager, SoundManager, LevelManager and the event classes
 * keep static state. Each test builds the GameObjects and components it needs, advances time by
 * running host frames, and destroys what it made. Tests that change static flags, event handlers
 * or the language put them back in finally blocks. The constructor gives each test an emptied
 * PlayerPrefs and a new data folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, run in the test process (static state: one at a time), grouped by part.
/// </summary>
[Collection("InProcess")]
public class RulesTests
{
	public RulesTests()
	{
		// xUnit builds a new instance for each test, so each test gets a fresh GUID folder and a
		// cleared preference store before it runs.
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "game-rules-" + Guid.NewGuid().ToString("N")));
		PlayerPrefs.DeleteAll();
	}

	/// <summary>
	/// Frames stand in for time here: the timer test shows that 60 frames read as 1 second.
	/// </summary>
	static void Frames(int count) { for (int i = 0; i < count; i++) Application.RunFrame(); }

	/// <summary>
	/// Tweens and loads call back by the method name "Done", which reaches this component on the
	/// named object. The done field counts those calls.
	/// </summary>
	class Calls : MonoBehaviour { public int done; void Done() { done++; } }

	// SaveManager

	[Fact]
	public void SaveManagerStoresDefaultsOnFirstLoadKeepsEachTypeAndClears()
	{
		// On the first load each key is missing, so Load returns the given default and also stores
		// it, as the HasKey checks show. For the float array the default is a length, so
		// TotalScore comes back as 3 elements.
		int i; float f; bool b; string s; float[] a;
		SaveManager.Load(SaveManager.SavedItems.Coins, out i, 7);
		SaveManager.Load(SaveManager.SavedItems.MaxTime, out f, 20f);
		SaveManager.Load(SaveManager.SavedItems.FxVolume, out b, true);
		SaveManager.Load(SaveManager.SavedItems.CurrentLanguage, out s, "EN");
		SaveManager.Load(SaveManager.SavedItems.TotalScore, out a, 3);
		Assert.Equal((7, 20f, true, "EN", 3), (i, f, b, s, a.Length));
		foreach (string key in new[] { "Coins", "MaxTime", "FxVolume", "CurrentLanguage", "TotalScore" })
			Assert.True(PlayerPrefs.HasKey(key), key);

		SaveManager.Save(SaveManager.SavedItems.Coins, 500);
		SaveManager.Save(SaveManager.SavedItems.MaxTime, 27.5f);
		SaveManager.Save(SaveManager.SavedItems.FxVolume, false);
		SaveManager.Save(SaveManager.SavedItems.CurrentLanguage, "FR");
		SaveManager.Save(SaveManager.SavedItems.TotalScore, new[] { 1.5f, 2f });
		// Once a value is saved, Load ignores the default argument and returns the saved value for
		// each of the five types.
		SaveManager.Load(SaveManager.SavedItems.Coins, out i, 7);
		SaveManager.Load(SaveManager.SavedItems.MaxTime, out f, 20f);
		SaveManager.Load(SaveManager.SavedItems.FxVolume, out b, true);
		SaveManager.Load(SaveManager.SavedItems.CurrentLanguage, out s, "EN");
		SaveManager.Load(SaveManager.SavedItems.TotalScore, out a, 3);
		Assert.Equal((500, 27.5f, false, "FR"), (i, f, b, s));
		Assert.Equal(new[] { 1.5f, 2f }, a);
		// The store file holds one line per key in the form type letter, key and value, separated
		// by tabs, with "i" marking an int.
		Assert.Contains("i\tCoins\t500\n", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));

		// ClearSave removes the keys themselves, so a later Load would store its default again.
		SaveManager.ClearSave();
		Assert.False(PlayerPrefs.HasKey("Coins") || PlayerPrefs.HasKey("TotalScore"));
	}

	// TextManager: the table is static, so its error paths run in order in one test. The "does not
	// have a valid translation" path needs a row without one of the nine columns, which the shipped
	// table does not have.

	[Fact]
	public void TextManagerThrowsForAMissingTableOrIdAndGivesEmptyForAMissingColumn()
	{
		// The table is static, so this failed read must come before the good one. With no table
		// loaded, GetText throws a NullReferenceException whose message says "cannot be null".
		TextManager.ReadXML("NoSuchTable");
		Assert.Contains("cannot be null", Assert.Throws<NullReferenceException>(() => TextManager.GetText("playButton_id")).Message);
		TextManager.ReadXML("GameTextXML");
		// With a loaded table, an unknown id throws a NullReferenceException whose message says
		// "was not found".
		Assert.Contains("was not found", Assert.Throws<NullReferenceException>(() => TextManager.GetText("no_such_id")).Message);
		try
		{
			// The table has no SV column, so GetText returns an empty string instead of throwing.
			// The finally block restores EN because later tests expect it.
			TextManager.currentLanguage = SuportedLanguages.SV;
			Assert.Equal("", TextManager.GetText(TextIds.tutorialMessage1_id));
		}
		finally { TextManager.currentLanguage = SuportedLanguages.EN; }
	}

	[Fact]
	public void FittingATextToAZeroWidthColliderStopsAtTheSmallestSize()
	{
		TextManager.ReadXML("GameTextXML");
		GameObject holder = new GameObject("Fit");
		TextMesh mesh = holder.AddComponent<TextMesh>();
		// A zero-size collider can never be fitted, so the fitting loops must stop at a smallest
		// character size on their own.
		holder.AddComponent<BoxCollider>().size = Vector3.zero;
		Font font = new Font { material = new Material() };
		// The first overload takes an array of fonts and the second takes a single font. Both are
		// checked against the same mesh.
		var fits = new Action[] {
			() => TextManager.GetTextWithFormatedMesh(TextIds.play_id, mesh, new[] { font, font }, 0.1f),
			() => TextManager.GetTextWithFormatedMeshLanguageChecker(TextIds.play_id, mesh, font, 0.1f) };
		foreach (Action fit in fits)
		{
			// Each fit runs on a task with a 5 second limit, so a loop that never ends fails the
			// test instead of hanging it. The size must end positive but no larger than 0.001.
			Assert.True(System.Threading.Tasks.Task.Run(fit).Wait(5000));
			Assert.InRange(mesh.characterSize, float.Epsilon, 0.001f);
		}
		UnityEngine.Object.DestroyImmediate(holder);
	}

	// TimeManager

	[Fact]
	public void TimerCountsPausesResumesAndNeverGoesBelowZero()
	{
		GameObject holder = new GameObject("Timer");
		TimeManager timer = holder.AddComponent<TimeManager>();
		// Trace: 60 frames gives 1 s. While paused, 30 frames add nothing. After resuming, 30 more
		// frames give 1.5 s. UpdateTime(0.5) subtracts to 1 s. UpdateTime(5) would reach -4 but
		// stops at 0.
		timer.StartTimer();
		Frames(60);
		Assert.Equal(1f, timer.GetFloatTime(), 3);
		timer.PauseTimer();
		Frames(30);
		Assert.Equal(1f, timer.GetFloatTime(), 3);
		timer.ResumeTimer();
		Frames(30);
		Assert.Equal(1.5f, timer.GetFloatTime(), 3);
		timer.UpdateTime(0.5f);
		Assert.Equal(1f, timer.GetFloatTime(), 3);
		timer.UpdateTime(5f);
		Assert.Equal(0f, timer.GetFloatTime());
		// The formatted time is two-digit minutes and seconds: 75 becomes 01:15.
		Assert.Equal("01:15", timer.GetFormatedTime(75));
		UnityEngine.Object.DestroyImmediate(holder);
	}

	// ReplayBonusManager

	[Fact]
	public void ReplayBonusCountsConsecutiveDaysResetsAfterAGapAndElseGivesTheWait()
	{
		// after(days) stores, under sysString, the binary form of the local time that many days
		// back, then asks for the difference.
		Func<int, string> after = days =>
		{
			PlayerPrefs.SetString("sysString", DateTime.Now.AddDays(-days).ToBinary().ToString());
			return ReplayBonusManager.GetTimeDifference();
		};
		// With nothing stored the count is 0. A day back gives 1, and another day back continues
		// to 2. Two days back breaks the run and resets it to 0. That call leaves a time of about
		// now, so asking again the same day gives the wait left, just under 24 hours.
		Assert.Equal("0", ReplayBonusManager.GetTimeDifference());
		Assert.Equal("1", after(1));
		Assert.Equal("2", after(1));
		Assert.Equal("0", after(2));
		Assert.Matches(@"^23:59:\d\d$", ReplayBonusManager.GetTimeDifference());
	}

	// LanguageDetection

	[Fact]
	public void DeviceLanguageMapsFrenchAndFallsBackToEnglish()
	{
		// The UI culture is process-wide, so it is saved and restored. French maps to FR, while
		// Swedish falls back to EN even though SV is in the enum.
		CultureInfo saved = CultureInfo.CurrentUICulture;
		try
		{
			var found = new List<SuportedLanguages>();
			foreach (string culture in new[] { "fr-FR", "sv-SE" })
			{
				CultureInfo.CurrentUICulture = new CultureInfo(culture);
				found.Add(LanguageDetection.GetDeviceLanguage());
			}
			Assert.Equal(new[] { SuportedLanguages.FR, SuportedLanguages.EN }, found);
		}
		finally { CultureInfo.CurrentUICulture = saved; }
	}

	// SoundManager: the volumes reach the sources on the next frame.

	[Fact]
	public void VolumesClampToTheirRangeAndStatesToggleWithThem()
	{
		GameObject holder = new GameObject("Sound");
		SoundManager sound = holder.AddComponent<SoundManager>();
		sound.loopAudioSource = holder.AddComponent<AudioSource>();
		// The volume reaches the source only on the next frame, so music() runs a frame before
		// reading it.
		Func<float> music = () => { Application.RunFrame(); return sound.loopAudioSource.volume; };

		// SetMusicVolume adds to the current volume and clamps it to 0..1. Adding 5 gives 1, then
		// -0.5 gives 0.5. Adding -5 gives 0, then 0.25 gives 0.25.
		SoundManager.SetMusicVolume(5); SoundManager.SetMusicVolume(-0.5f);
		Assert.Equal(0.5f, music(), 3);
		SoundManager.SetMusicVolume(-5); SoundManager.SetMusicVolume(0.25f);
		Assert.Equal(0.25f, music(), 3);
		// The effects volume is clamped the same way, to 1 and then to 0.
		SoundManager.SetFxVolume(5);
		Assert.Equal(1f, SoundManager.fxVolume);
		SoundManager.SetFxVolume(-5);
		Assert.Equal(0f, SoundManager.fxVolume);

		// Switching a state off sets its volume to 0. Switching it back on gives full volume 1,
		// not the 0.25 the music had before.
		SoundManager.musicOn = SoundManager.fxOn = true;
		SoundManager.ChangeMusicState(); SoundManager.ChangeFxState();
		Assert.Equal((false, 0f, false, 0f), (SoundManager.musicOn, music(), SoundManager.fxOn, SoundManager.fxVolume));
		SoundManager.ChangeMusicState(); SoundManager.ChangeFxState();
		Assert.Equal((true, 1f, true, 1f), (SoundManager.musicOn, music(), SoundManager.fxOn, SoundManager.fxVolume));
		UnityEngine.Object.DestroyImmediate(holder);
	}

	[Fact]
	public void ALoopSoundWithoutFadeInPlaysAtOnceAtItsVolume()
	{
		GameObject holder = new GameObject("Sound");
		SoundManager sound = holder.AddComponent<SoundManager>();
		// SetCamera is called before AddLoopSound so the manager has an object to attach its audio
		// to. Adding 5 then clamps the music volume to 1, the value checked below.
		sound.SetCamera(holder);
		SoundManager.SetMusicVolume(5);
		Frames(1);
		// The second argument false asks for no fade-in, so after 10 frames the clip is already
		// playing at full volume.
		sound.AddLoopSound("MainSound", false, 1f, true);
		Frames(10);
		Assert.Equal(("MainSound", true, 1f), (sound.loopAudioSource.clip.name, sound.loopAudioSource.isPlaying, sound.loopAudioSource.volume));
		UnityEngine.Object.DestroyImmediate(holder);
	}

	// CustomTween

	[Fact]
	public void NamedTweensReachTheirTargetAndCallBackUnknownNamesFallBackAndSayFalse()
	{
		GameObject holder = new GameObject("Tweens");
		CustomTween tween = holder.AddComponent<CustomTween>();
		Calls calls = holder.AddComponent<Calls>();
		GameObject moved = new GameObject("Moved");

		// An unknown tween name returns false but still falls back to a move: the object reaches
		// (1,2,3) and Done runs once.
		Assert.False(tween.CustomTweenType("NoSuchTween", moved, 1f, 2f, 3f, 0.1f, iTween.EaseType.linear, false, "Done", holder, 0f, ""));
		Frames(10);
		Assert.Equal(new Vector3(1, 2, 3), moved.transform.position);
		Assert.Equal(1, calls.done);
		// a named tween, as Bonus calls it, reaches its target and calls back
		Assert.True(tween.CustomTweenType("MoveTo", moved, 4f, 5f, 6f, 0.1f, iTween.EaseType.easeOutQuad, false, "Done", holder, 0f, string.Empty));
		Frames(10);
		Assert.Equal(new Vector3(4, 5, 6), moved.transform.position);
		Assert.Equal(2, calls.done);
		// a path of one point is a move to that point
		tween.CustomMoveTo(new[] { new Vector3(7, 8, 9) }, moved, 0.1f, "linear", "Done");
		Frames(10);
		Assert.Equal((new Vector3(7, 8, 9), 3), (moved.transform.position, calls.done));
		// An unknown fade name returns false and adds no iTween to the object.
		Assert.False(tween.CustomFadeType("NoSuchFade", holder, 0f, 0.1f, "linear", "Done", 0f, ""));
		Assert.Null(holder.GetComponent<iTween>());
		UnityEngine.Object.DestroyImmediate(holder);
		UnityEngine.Object.DestroyImmediate(moved);
	}

	// AssetsLoader

	[Fact]
	public void TransitionsRaiseTheirEventsInOrderOnLaterFrames()
	{
		var events = new List<string>();
		int frame = 0;
		// Each handler records its event, and cover and done also record the frame. These let the
		// test check the order and that the steps fall on different frames.
		LoadingEvents.PositiveLoadingTransition cover = s => events.Add("cover " + frame);
		LoadingEvents.NegativeLoadingTransition uncover = () => events.Add("uncover");
		LoadingEvents.MiddleTransition middle = () => events.Add("middle " + (GameObject.Find("RulesLevelMarker") != null));
		LoadingEvents.NewInterfaceLoading done = i => events.Add("done " + (i == null ? "null" : i.name) + " " + frame);
		LoadingEvents.onPositiveLoadingTransitionDone += cover;
		LoadingEvents.onNegativeLoadingTransitionDone += uncover;
		LoadingEvents.onMiddleTransitionReached += middle;
		LoadingEvents.onNewInterfaceLoadingDone += done;
		GameObject holder = new GameObject("Loader");
		// The loader object is kept across the level load below. Otherwise loading RulesLevel
		// would destroy it halfway through the transition.
		UnityEngine.Object.DontDestroyOnLoad(holder);
		AssetsLoader loader = holder.AddComponent<AssetsLoader>();
		try
		{
			loader.LoadNewInterface("Shop", null, true);
			// Loading is not synchronous: no event fires until frames run. After that, cover,
			// uncover and done fire in order, with done on a later frame than cover.
			Assert.Empty(events);
			for (; frame < 60; frame++) Application.RunFrame();
			Assert.Equal(3, events.Count);
			Assert.StartsWith("cover ", events[0]);
			Assert.Equal("uncover", events[1]);
			Assert.StartsWith("done Shop ", events[2]);
			Assert.True(int.Parse(events[2].Split(' ')[2]) > int.Parse(events[0].Split(' ')[1]));

			events.Clear();
			// RegisterScene gives the host a builder that runs when the level loads. The marker it
			// makes shows whether the level was already built when the middle event fires.
			Application.RegisterScene("RulesLevel", () => new GameObject("RulesLevelMarker"));
			loader.LoadNewLevel("RulesLevel", false);
			Frames(60);
			// A level load stops at the middle of the transition, with the new level already
			// present, until ContinueLevelTransition is called. Only then come uncover and done,
			// with no interface.
			Assert.Equal(2, events.Count);
			Assert.Equal("middle True", events[1]);
			loader.ContinueLevelTransition();
			Frames(30);
			Assert.Equal("uncover", events[2]);
			Assert.StartsWith("done null ", events[3]);

			// the level is loaded at the frame's end: the interface made after it survives the load
			events.Clear();
			loader.LoadInterfaceInNewLevel("Shop", "RulesLevel", true);
			Frames(60);
			Assert.StartsWith("done Shop ", events[2]);
			Assert.NotNull(GameObject.Find("Shop"));
		}
		finally
		{
			LoadingEvents.onPositiveLoadingTransitionDone -= cover;
			LoadingEvents.onNegativeLoadingTransitionDone -= uncover;
			LoadingEvents.onMiddleTransitionReached -= middle;
			LoadingEvents.onNewInterfaceLoadingDone -= done;
			// Removes by name the objects the run created, including the LoadingScript object, so
			// later tests in the collection start without them.
			foreach (string name in new[] { "Loader", "LoadingScript", "RulesLevelMarker", "Shop" })
				UnityEngine.Object.DestroyImmediate(GameObject.Find(name));
		}
	}

	// Bonus

	[Fact]
	public void BonusValueFollowsItsKindAndTheFirstBonusEndsTheTutorialStep()
	{
		GameObject scripts = new GameObject("BonusScripts");
		// Bonus reaches the tween and sound manager through these static references, so they are
		// set before any bonus is made.
		ProjectReferences.CustomTweenRef = scripts.AddComponent<CustomTween>();
		ProjectReferences.SoundManagerRef = scripts.AddComponent<SoundManager>();
		ProjectReferences.SoundManagerRef.SetCamera(scripts);
		var picked = new List<float>();
		GeneralEvents.BonusCollected collected = (b, value) => picked.Add(value);
		GeneralEvents.onBonusCollected += collected;
		// The flags are static. The first bonus, while showTutorial3 is set, is expected to clear
		// it and mark the tutorial done.
		LevelManager.showTutorial3 = true;
		LevelManager.tutorialDone = false;
		LevelManager.nrOfBonuses = 0;
		try
		{
			Application.RunFrame();
			var hit = new List<float>();
			foreach (string name in new[] { "CoinBonus1", "HealthBonus1", "TimeBonus1" })
			{
				GameObject bonus = new GameObject(name);
				bonus.AddComponent<BoxCollider>();
				bonus.AddComponent<Bonus>().MakeReferences(new Vector3(1, 2, 3));
				// BonusHit returns the value from the bonus kind in the name: Coin 5, Health 20,
				// Time 5. The collected event does not fire inside the call but during the next
				// frames, so the count lags by one here.
				hit.Add(bonus.GetComponent<Bonus>().BonusHit());
				Assert.Equal(hit.Count - 1, picked.Count);
				Frames(40);
				// After 40 frames the bonus is back at the position given to MakeReferences.
				Assert.Equal(new Vector3(1, 2, 3), bonus.transform.position);
				UnityEngine.Object.DestroyImmediate(bonus);
			}
			Assert.Equal((false, true), (LevelManager.showTutorial3, LevelManager.tutorialDone));
			Assert.Equal(new[] { 5f, 20f, 5f }, hit);
			Assert.Equal(hit, picked);

			LevelManager.showTutorial3 = true;
			LevelManager.tutorialDone = false;
			GameObject passing = new GameObject("CoinBonus2");
			passing.AddComponent<BoxCollider>();
			// With the flags set again, moving a bonus with MoveBonus(300) without a hit also ends
			// the tutorial step.
			passing.AddComponent<Bonus>().MoveBonus(300);
			Assert.Equal((false, true), (LevelManager.showTutorial3, LevelManager.tutorialDone));
			UnityEngine.Object.DestroyImmediate(passing);
		}
		finally
		{
			GeneralEvents.onBonusCollected -= collected;
			LevelManager.showTutorial3 = LevelManager.tutorialDone = false;
			UnityEngine.Object.DestroyImmediate(scripts);
		}
	}

	// AchievementsManager

	[Fact]
	public void AnAwardIsSavedUnderItsNameOnce()
	{
		// The first award stores 1 under its own name and writes it to the store file.
		AchievementsManager.Kill100Cars();
		Assert.Equal(1, PlayerPrefs.GetInt("Kill100Cars"));
		Assert.Contains("i\tKill100Cars\t1\n", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
		PlayerPrefs.SetInt("Kill100Cars", 7);
		// When the key already exists, a second award leaves its value alone (7 stays 7) and does
		// not set the other awards.
		AchievementsManager.Kill100Cars();
		Assert.Equal(7, PlayerPrefs.GetInt("Kill100Cars"));
		Assert.False(PlayerPrefs.HasKey("Kill300Cars"));
	}
}
