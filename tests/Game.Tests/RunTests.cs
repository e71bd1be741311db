/*
 * End-to-end tests that play the game through GameRun scripts of wait, click, touch and show
 * commands, then read values back from the text output. Shows turns the output into one
 * name-to-text dictionary per show, and Number reads integers from it. Drive plays one long run
 * lazily; several tests share that run and read different effects from its shows. RunPartsTests
 * builds single components in the InProcess collection and steps host frames, without a game
 * around them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The run itself, played through the host.</summary>
public class RunTests
{
	/// <summary>"wait SECONDS; show; " so many times.</summary>
	static string Every(double seconds, int times)
	{
		// Invariant formatting prints 0.1 with a dot under any culture. For example, Every(0.5, 2)
		// gives "wait 0.5; show; wait 0.5; show; ".
		return string.Concat(Enumerable.Repeat(FormattableString.Invariant($"wait {seconds}; show; "), times));
	}

	/// <summary>Each show's NAME: TEXT lines, up to the next command.</summary>
	static List<Dictionary<string, string>> Shows(string output)
	{
		// Splits on the echoed "> show" and drops the text before the first one. Each block is cut
		// at the next echoed command, then only NAME: TEXT lines are kept. If a name repeats, the
		// last line wins, and a trailing \r is removed. Index i in the result is the i-th show.
		return output.Split("> show").Skip(1).Select(block => block.Split("\n> ")[0].Split('\n').Where(l => l.Contains(": "))
			.GroupBy(l => l.Substring(0, l.IndexOf(": "))).ToDictionary(g => g.Key, g => g.Last().Substring(g.Key.Length + 2).TrimEnd('\r'))).ToList();
	}

	static int Number(Dictionary<string, string> show, string name)
	{
		// Throws if the show lacks the name or the text is not an integer.
		return int.Parse(show[name]);
	}

	/// <summary>A long run without the tutorial, a show every 0.1 s: saved time and life are large so it lasts.</summary>
	static readonly Lazy<(string output, GameRun run)> Drive = new Lazy<(string, GameRun)>(() =>
	{
		// Each Saved line is a type letter, a name and a value. 1500 shows 0.1 s apart make 150 s
		// of driving, matching MaxTime. Lazy plays the run once for every test that reads
		// Drive.Value.
		GameRun run = new GameRun().Saved("i showTutorial 0", "f MaxTime 150", "f MaxLife 1000");
		return (run.Play("wait 3; click PlayButton; wait 1; " + Every(0.1, 1500)), run);
	});

	[Fact]
	public void FirstRunTutorialGoesBotObstacleBonusThenTheSavedValuesComeBackAndTheNextRunHasNone()
	{
		// 120 shows 0.5 s apart give 60 s of play, enough for the three tutorial messages to
		// appear in order before showTutorial is saved false.
		GameRun run = new GameRun().Saved("f MaxTime 12");
		string output = run.Play("wait 3; click PlayButton; " + Every(0.5, 120) + "click RestartButton; wait 3; show");
		int bot = output.IndexOf("InfoBarText: Hit the cars to get extra time and coins!");
		int obstacle = output.IndexOf("InfoBarText: Avoid the obstacles on the road!");
		int bonus = output.IndexOf("InfoBarText: Collect the bonuses for coins, time and life!");
		int done = output.IndexOf("showTutorial value saved False");
		Assert.True(0 < bot && bot < obstacle && obstacle < bonus && bonus < done);
		// Before the tutorial ends, TimeText reads the saved MaxTime of 12. After it, no tutorial
		// shows, and the restart reloads MainScene.
		Assert.Equal("12", GameRun.Shown(output.Substring(0, done), "TimeText"));
		Assert.DoesNotContain("SHOW TUTORIAL", output.Substring(done));
		Assert.Contains("i\tshowTutorial\t0", run.Saves());
		Assert.Contains("scene loaded-> MainScene", output.Substring(output.IndexOf("> click RestartButton")));
	}

	[Fact]
	public void OnAPhoneATouchOnEitherHalfOfTheScreenChangesLane()
	{
		// Seed 1 and the Android platform make touches the input. A touch at x 300 moves the car
		// from lane -1 to -3, and a touch at x 980 moves it back. The lane is the first comma
		// field of the car line.
		string output = new GameRun().Saved("i showTutorial 0").Play("wait 3; touch 640 432; wait 2; show; touch 300 360; show; touch 980 360; show",
			"--seed 1 --platform Android");
		IEnumerable<string> lanes = Shows(output).Select(show => show["car"].Split(',')[0]);
		Assert.Equal(new[] { "-1", "-3", "-1" }, lanes);
	}

	[Fact]
	public void HittingABotCostsOneLifeGivesACoinAndHalfASecond()
	{
		List<Dictionary<string, string>> shows = Shows(Drive.Value.output);
		// The hit is the first show where coins rose by exactly one, and health must drop by one
		// in that same show.
		int hit = Enumerable.Range(1, shows.Count - 1).First(i => Number(shows[i], "CoinText") == Number(shows[i - 1], "CoinText") + 1);
		Assert.Equal(Number(shows[hit - 1], "HealthText") - 1, Number(shows[hit], "HealthText"));
		// the shown seconds change every 10 shows; the half second makes the one across the hit last longer
		Func<int, bool> tick = i => shows[i]["TimeText"] != shows[i - 1]["TimeText"];
		// before is the last change of the shown seconds up to the hit, and after is the first
		// within 30 shows after it. The spacing is normally 10 shows; with 0.5 s more, it is 15
		// ±1.
		int before = Enumerable.Range(1, hit).Last(tick), after = Enumerable.Range(hit + 1, 30).First(tick);
		Assert.InRange(after - before, 14, 16);
	}

	[Fact]
	public void HittingAnObstacleCostsTwentyLifeAndStopsTheCar()
	{
		List<Dictionary<string, string>> shows = Shows(Drive.Value.output);
		// The search starts at 2 and stops one short of the end, so shows hit-2 and hit+1 exist.
		// Distance grows 3 to 10 per show before the hit and 0 to 1 after it.
		int hit = Enumerable.Range(2, shows.Count - 3).First(i => Number(shows[i], "HealthText") == Number(shows[i - 1], "HealthText") - 20);
		Assert.InRange(Number(shows[hit - 1], "DistanceText") - Number(shows[hit - 2], "DistanceText"), 3, 10);
		Assert.InRange(Number(shows[hit + 1], "DistanceText") - Number(shows[hit], "DistanceText"), 0, 1);
	}

	[Fact]
	public void EachKindOfBonusAddsItsValueAndItsPooledObjectsComeBack()
	{
		List<Dictionary<string, string>> shows = Shows(Drive.Value.output);
		// the value, or one off when a bot hit or a clock tick falls in the same show
		Func<string, int, int> gains = (name, value) => Enumerable.Range(1, shows.Count - 1).Count(i => Math.Abs(Number(shows[i], name) - Number(shows[i - 1], name) - value) <= 1);
		// two objects of each kind are pooled: a third pick-up needs one back
		Assert.True(gains("CoinText", 5) > 2);
		Assert.True(gains("HealthText", 20) > 2);
		Assert.True(gains("TimeText", 5) > 2);
	}

	[Fact]
	public void TenBotHitsInARowRecordKill10ConsecutiveCarsOnce()
	{
		(string output, GameRun run) = Drive.Value;
		// Exactly one achievement line appears. The first show after it reads 10 coins, one per
		// bot hit, and the award is saved as 1.
		Assert.Single(output.Split('\n'), line => line.StartsWith("Achievement: Kill10ConsecutiveCars"));
		Assert.Equal(10, Number(Shows(output.Substring(output.IndexOf("Achievement: Kill10ConsecutiveCars")))[0], "CoinText"));
		Assert.Contains("i\tKill10ConsecutiveCars\t1", run.Saves());
	}

	[Fact]
	public void TitleMusicFadesInTheEngineFollowsTheSpeedAndFadesOutAtGameOverAndTheMenuButtonsSetTheVolumes()
	{
		// Shows: 0 at 0.2 s on the title, 1 at 1.2 s, 2 and 3 at 2 s and 6 s into the drive, 4
		// with the menu's music and sound switched off, and 5 onward every 0.1 s after switching
		// them back on, until MaxTime 8 runs out.
		List<Dictionary<string, string>> shows = Shows(new GameRun().Saved("i showTutorial 0", "f MaxTime 8").Play("wait 0.2; show; wait 1; show; click PlayButton; wait 2; show; wait 4; show; "
			+ "click MenuButton; wait 1; click MusicButton; click SoundButton; wait 0.1; show; click MusicButton; click SoundButton; click CloseButton; " + Every(0.1, 300)));
		Func<int, string, float> volume = (i, clip) =>
		{
			// The car line lists each playing clip with its volume. An absent clip reads as -1.
			Match playing = Regex.Match(shows[i]["car"], clip + @" (\S+)");
			return playing.Success ? float.Parse(playing.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) : -1;
		};
		Assert.InRange(volume(0, "MainSound"), 0.05f, 0.9f);
		Assert.Equal(1f, volume(1, "MainSound"));
		// The engine is at least 0.5 two seconds in and at least 0.2 louder four seconds later,
		// following the speed.
		Assert.InRange(volume(2, "Car_engine"), 0.5f, volume(3, "Car_engine") - 0.2f);
		Assert.Equal((0f, 0f), (volume(4, "MainSound"), volume(4, "Car_engine")));
		Assert.True(volume(5, "MainSound") == 1f && volume(5, "Car_engine") > 0f);
		// Some later show has the engine audible below 0.5. The last show, on GameOver, has music
		// at 1 and no engine clip.
		Assert.Contains(Enumerable.Range(5, shows.Count - 5), i => volume(i, "Car_engine") > 0f && volume(i, "Car_engine") < 0.5f);
		Assert.Equal("GameOver", shows.Last()["interface"]);
		Assert.Equal((1f, -1f), (volume(shows.Count - 1, "MainSound"), volume(shows.Count - 1, "Car_engine")));
	}
}

/// <summary>Single components built in the test process, without a game around them.</summary>
[Collection("InProcess")]
public class RunPartsTests
{
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Application.RunFrame();
	}

	[Fact]
	public void OneCameraKeepsTheFirstMainCameraOverALevelLoadAndDropsTheLevelsNewOne()
	{
		// Each load builds a new Main Camera with OneCamera. After two loads only one remains, and
		// it is the first one.
		Application.RegisterScene("CameraLevel", () => new GameObject("Main Camera").AddComponent<OneCamera>());
		Application.LoadLevel("CameraLevel");
		Frames(1);
		OneCamera kept = ((OneCamera[])UnityEngine.Object.FindObjectsOfType(typeof(OneCamera)))[0];
		Application.LoadLevel("CameraLevel");
		Frames(1);
		Assert.Same(kept, Assert.Single((OneCamera[])UnityEngine.Object.FindObjectsOfType(typeof(OneCamera))));
	}

	[Fact]
	public void ScreenTextsFitTheirCollidersWrappedOrShrunkNeverWider()
	{
		TextManager.ReadXML("GameTextXML");
		// Fits the GameOver help text to its collider in EN and FR. FR fits by wrapping onto
		// several lines, while EN, on one line, must shrink below 0.1.
		GameObject view = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Interfaces/GameOver"));
		TextMesh help = GameObject.Find("HelpTextNew").GetComponent<TextMesh>();
		Bounds box = help.GetComponent<Collider>().bounds;
		foreach (SuportedLanguages language in new[] { SuportedLanguages.EN, SuportedLanguages.FR })
		{
			TextManager.currentLanguage = language;
			// The size is reset to 0.1 for each language, so the EN shrink check does not depend
			// on an earlier fit.
			help.characterSize = 0.1f;
			TextManager.GetTextToMatchCollider(TextIds.helpUpgrade_id, help);
			Vector3 size = help.GetComponent<Renderer>().bounds.size;
			Assert.True(size.x <= box.size.x && size.y <= box.size.y, language + ": " + size);
			Assert.Equal(language == SuportedLanguages.FR, help.text.Contains("\n"));
			Assert.True(help.characterSize < 0.1f || language == SuportedLanguages.FR);
		}
		TextManager.currentLanguage = SuportedLanguages.EN;
		UnityEngine.Object.DestroyImmediate(view);
	}

	[Fact]
	public void LanguageCheckerStepsThroughTheLanguagesShowingTheItemInEach()
	{
		TextManager.currentLanguage = SuportedLanguages.EN;
		GameObject item = new GameObject("LanguageCheckerItem");
		TextMesh mesh = item.AddComponent<TextMesh>();
		mesh.characterSize = 0.1f;
		item.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1, 1);
		LanguageChecker checker = item.AddComponent<LanguageChecker>();
		checker.currentTextId = TextIds.play_id;
		checker.font = new Font();
		List<string> shown = new List<string>();
		for (int second = 0; second < 10; second++)
		{
			// Sampling at 30 frames, then every 60, reads each language about half a second in.
			// The text must never be wider than the 0.5 collider.
			Frames(second == 0 ? 30 : 60);
			shown.Add(mesh.text);
			Assert.True(item.GetComponent<Renderer>().bounds.size.x <= 0.5f, mesh.text);
		}
		// SV (and TH … AR) have no column in the table: nothing to show
		Assert.Equal(new[] { "Play", "Jouer", "Jugar", "Spielen", "Gioca", "Играть", "プレイ", "플레이", "开始游戏", "" }, shown);
		TextManager.currentLanguage = SuportedLanguages.EN;
		UnityEngine.Object.DestroyImmediate(item);
	}

	[Fact]
	public void SceneHelpersFollowTheCarShowHoverSetTheOrderReportFPSMarkTakenLanesAndReuseExplosions()
	{
		GameObject root = new GameObject("SceneHelpersTest");
		root.transform.position = new Vector3(0, -1000, 0);
		Func<string, GameObject> child = name =>
		{
			GameObject made = new GameObject(name);
			made.transform.parent = root.transform;
			return made;
		};
		CustomTween tweenBefore = ProjectReferences.CustomTweenRef;
		// CustomTweenRef is static, so it is saved here and restored at the end.
		ProjectReferences.CustomTweenRef = root.AddComponent<CustomTween>();
		root.AddComponent<HUDFPS>();
		GameObject car = child("TestCar"), followCamera = child("TestCarCamera"), button = child("TestHoverButton"), lane = child("TestLane"), bot = child("TestBot");
		followCamera.AddComponent<CameraController>().car = car.transform;
		SpriteRenderer sprite = button.AddComponent<SpriteRenderer>();
		ChangeSpriteButtonStates states = button.AddComponent<ChangeSpriteButtonStates>();
		states.normalTexture = new Sprite();
		states.hoverTexture = new Sprite();
		SetObjectOrder order = button.AddComponent<SetObjectOrder>();
		order.sortingLayerName = "HUD";
		order.orderInLayer = 3;
		lane.AddComponent<BoxCollider>().isTrigger = true;
		CheckFreeLine freeLine = lane.AddComponent<CheckFreeLine>();
		bot.AddComponent<BoxCollider>();
		ExplosionManager explosions = root.AddComponent<ExplosionManager>();
		explosions.smallExplosion = Enumerable.Range(0, 3).Select(i => child("TestExplosion" + i)).ToArray();
		explosions.activeExplosions = new List<GameObject>();
		foreach (GameObject explosion in explosions.smallExplosion)
			explosion.SetActive(false);

		// At first the bot sits inside the lane trigger, so the lane reads taken. Moving the bot
		// 50 along z frees it after the frames run.
		car.transform.position = new Vector3(8, 0, 0);
		Frames(2);
		Assert.False(freeLine.available);
		Assert.Equal(("HUD", 3), (sprite.sortingLayerName, sprite.sortingOrder));
		Assert.Same(states.normalTexture, sprite.sprite);
		// Hover switches to the hover sprite on the next frame, and it is back to normal after the
		// 60 frames below.
		ButtonEvents.TriggerHoverEvent("TestHoverButton");
		Frames(1);
		Assert.Same(states.hoverTexture, sprite.sprite);
		bot.transform.localPosition = new Vector3(0, 0, 50);
		for (int i = 0; i < 4; i++)
			explosions.AddSmallExplosion(new Vector3(i, 0, 0));
		Frames(60);
		Assert.True(freeLine.available);
		Assert.Same(states.normalTexture, sprite.sprite);
		// After 62 frames with the car at x 8, the camera is at x 3. After 80 more frames with the
		// car at -1, it is within 0.01 of -1.
		Assert.Equal(3f, followCamera.transform.position.x);
		// At 60 frames per second the FPS label reads "60.00 FPS".
		Assert.Equal("60.00 FPS", HUDFPS.displayFPS);
		// a pool of three: the fourth explosion takes the second again, and all go out after 2.1 s
		Assert.Same(explosions.smallExplosion[1], explosions.activeExplosions[3]);
		Assert.All(explosions.smallExplosion, explosion => Assert.True(explosion.activeSelf));
		car.transform.position = new Vector3(-1, 0, 0);
		Frames(80);
		Assert.InRange(followCamera.transform.position.x, -1.01f, -0.99f);
		Assert.Empty(explosions.activeExplosions);
		Assert.All(explosions.smallExplosion, explosion => Assert.False(explosion.activeSelf));
		ProjectReferences.CustomTweenRef = tweenBefore;
		UnityEngine.Object.DestroyImmediate(root);
	}
}
