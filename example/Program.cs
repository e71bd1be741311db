/*
 * Stands in for the Unity player: it builds in code the objects that the TitleScreen and MainScene
 * scenes hold and that the scripts look up, loads TitleScreen, runs frames at 60 a second and feeds
 * typed input to the game, one command a line:
 *   wait SECONDS | click NAME | key KEYCODE | touch X Y | show | quit
 * Options: --seed N (Random.InitState), --platform NAME (e.g. Android).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// The HUD buttons sit on this layer. InputManager.ButtonLayers gets it as the mask 1 &lt;&lt;
	/// 5 = 32, and Click raycasts with the same mask, so both find only button colliders.
	/// </summary>
	static int buttonLayer = 5;

	public static int Main(string[] args)
	{
		// Options are read in pairs. The i + 1 bound skips a trailing flag that has no value:
		// "--seed 7 --platform" applies only the seed. Any other word is skipped together with the
		// word after it.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--seed")
				UnityEngine.Random.InitState(int.Parse(args[i + 1]));
			// The platform name matches the enum ignoring case, so "android" works.
			if (args[i] == "--platform")
				Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1], true);
		}
		Application.RegisterScene("TitleScreen", BuildTitleScreen);
		Application.RegisterScene("MainScene", BuildMainScene);
		Application.LoadLevel("TitleScreen");

		string line;
		// This is checked before each read, so a Quit raised during a frame ends the loop. End of
		// input also ends it.
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			// Each command is echoed, so the output reads as a transcript.
			Console.WriteLine("> " + line.Trim());
			switch (words[0])
			{
				case "wait":
					// Seconds become frames at 60 a second, rounded: "wait 0.5" runs 30 frames,
					// and "wait 0.005" rounds 0.3 to 0 frames. The invariant culture keeps "0.5"
					// readable under any locale.
					int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60);
					// Stops early once a frame asks to quit.
					for (int f = 0; f < frames && !Application.quitRequested; f++)
						Application.RunFrame();
					break;
				case "click":
					// The name is everything after "click ", so names with spaces such as "Main
					// Camera" can be clicked.
					Click(line.Trim().Substring(6));
					break;
				case "key":
					// One frame with that key down and Fire1 up; the mouse stays where it was.
					Input.SetFrameInput(new[] { (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true) }, false, Input.mousePosition, null);
					Application.RunFrame();
					break;
				case "touch":
					// A single touch in its Began phase at screen pixel X, Y, lasting one frame.
					Touch touch = new Touch();
					touch.position = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
					touch.phase = TouchPhase.Began;
					Input.SetFrameInput(null, false, Input.mousePosition, new[] { touch });
					Application.RunFrame();
					break;
				case "show":
					Show();
					break;
				case "quit":
					// Returns without "application quit"; that line is printed only when the game
					// itself asked to quit.
					return 0;
				default:
					Console.WriteLine("unknown command: " + words[0]);
					break;
			}
		}
		if (Application.quitRequested)
			Console.WriteLine("application quit");
		return 0;
	}

	/// <summary>
	/// One frame with Fire1 down over the named collider, seen through the camera InputManager uses.
	/// </summary>
	static void Click(string name)
	{
		// Find sees only objects active in the hierarchy, so a hidden button counts as not on
		// screen.
		GameObject target = GameObject.Find(name);
		// The click goes through InputManager's own camera. Before an InputManager exists there is
		// no camera, and every click fails.
		GameObject cameraObject = ProjectReferences.InputManagerRef ? ProjectReferences.InputManagerRef.mainCamera : null;
		if (target && cameraObject && target.GetComponent<Collider>())
		{
			Camera camera = cameraObject.GetComponent<Camera>();
			Vector3 point = camera.WorldToScreenPoint(target.GetComponent<Collider>().bounds.center);
			RaycastHit hit;
			// The collider's centre must fall inside the screen. The first button-layer collider
			// along the ray through that point must also be the target, so a button covered by
			// another counts as not on screen.
			if (point.x >= 0 && point.x <= Screen.width && point.y >= 0 && point.y <= Screen.height
				&& Physics.Raycast(camera.ScreenPointToRay(point), out hit, float.PositiveInfinity, 1 << buttonLayer)
				&& hit.collider.gameObject == target)
			{
				// Fire1 is held at that screen point for exactly one frame.
				Input.SetFrameInput(null, true, point, null);
				Application.RunFrame();
				return;
			}
		}
		// Reached for a missing or inactive object, no camera, no collider, a point off screen, or
		// a blocked ray.
		Console.WriteLine("not on screen: " + name);
	}

	static void Show()
	{
		Console.WriteLine("level: " + Application.loadedLevelName);
		Console.WriteLine("interface: " + (ProjectReferences.currentInterface ? ProjectReferences.currentInterface.name : "none"));
		// FindObjectsOfType returns only enabled components on active objects; only the first
		// popup found is printed.
		PopupManager[] popups = (PopupManager[])UnityEngine.Object.FindObjectsOfType(typeof(PopupManager));
		Console.WriteLine("popup: " + (popups.Length > 0 ? popups[0].name : "none"));
		// Empty texts are skipped, and newlines are escaped so each text stays on one output line.
		foreach (TextMesh mesh in (TextMesh[])UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
			if (!string.IsNullOrEmpty(mesh.text))
				Console.WriteLine(mesh.name + ": " + mesh.text.Replace("\n", "\\n"));
		foreach (BitmapFontLabel label in (BitmapFontLabel[])UnityEngine.Object.FindObjectsOfType(typeof(BitmapFontLabel)))
			if (!string.IsNullOrEmpty(label.text))
				Console.WriteLine(label.name + ": " + label.text.Replace("\n", "\\n"));
		// what no text shows: the car's lane position and the playing sounds with their volumes
		GameObject car = GameObject.Find("Car");
		// The car's x is its lane: lanes sit at -3, -1, 1 and 3.
		string line = "car: " + (car ? car.transform.position.x.ToString(CultureInfo.InvariantCulture) : "none") + ", playing:";
		foreach (AudioSource source in (AudioSource[])UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)))
			if (source.isPlaying && source.clip)
				line += " " + source.clip.name + " " + source.volume.ToString("0.00", CultureInfo.InvariantCulture);
		Console.WriteLine(line);
	}

	/// <summary>
	/// The parent is set before localPosition. Parenting keeps the world position, so setting the
	/// position first would shift it by the parent's position.
	/// </summary>
	static GameObject Make(string name, Vector3 position, Transform parent = null)
	{
		GameObject obj = new GameObject(name);
		if (parent)
			obj.transform.parent = parent;
		obj.transform.localPosition = position;
		return obj;
	}

	static BoxCollider Box(GameObject obj, Vector3 size)
	{
		BoxCollider box = obj.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}

	/// <summary>
	/// Both scenes build the same three cameras at heights 10, 100 and 200. The main-scene HUD is
	/// placed around y 100, in front of the GUI Camera.
	/// </summary>
	static void Cameras()
	{
		GameObject main = Make("Main Camera", new Vector3(0, 10, -10));
		main.transform.localEulerAngles = new Vector3(20, 0, 0);
		main.AddComponent<Camera>();
		main.AddComponent<OneCamera>();
		Make("GUI Camera", new Vector3(0, 100, -10)).AddComponent<Camera>();
		Make("Popup Camera", new Vector3(0, 200, -10)).AddComponent<Camera>();
	}

	static AudioClip Clip(string name)
	{
		return Resources.Load<AudioClip>("Sounds/" + name);
	}

	public static void BuildTitleScreen()
	{
		Cameras();
		GameObject holder = Make("GeneralScriptsHolder", Vector3.zero);
		// The holder stays inactive until every script on it has its fields set, including
		// ButtonLayers, the clips and the font objects.
		holder.SetActive(false);
		holder.AddComponent<InputManager>().ButtonLayers = 1 << buttonLayer;
		holder.AddComponent<GameManager>();
		holder.AddComponent<CustomTween>();
		holder.AddComponent<AssetsLoader>();
		SoundManager sound = holder.AddComponent<SoundManager>();
		sound.carHitSound = new[] { Clip("CarHit") };
		sound.obstacleHitSound = new[] { Clip("ObstacleHit") };
		sound.changeSideSound = new[] { Clip("ChangeSide") };
		sound.coinPickSound = Clip("CoinPick");
		sound.healthPickSound = Clip("HealthPick");
		sound.timePickSound = Clip("TimePick");
		SuportedFonts fonts = holder.AddComponent<SuportedFonts>();
		fonts.bitmapFontPrefabs = new[] { Make("BitmapFontLatin", Vector3.zero, holder.transform), Make("BitmapFontOther", Vector3.zero, holder.transform) };
		holder.AddComponent<HUDFPS>();
		holder.SetActive(true);
		// The ad manager gets its own root object because its Awake keeps that whole object across
		// level loads. A second one, from building TitleScreen again, removes itself.
		Make("AdvertisementManager", Vector3.zero).AddComponent<AdvertisementManager>();
	}

	public static void BuildMainScene()
	{
		Cameras();
		int boti = LayerMask.NameToLayer("Boti");
		GameObject holder = Make("ScriptsHolder", Vector3.zero);
		holder.SetActive(false);

		// the road: lanes, car, spawn points with their lane checks
		GameObject road = Make("Road", Vector3.zero);
		Transform[] lanes = new Transform[4];
		Transform[] spawns = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			// x = -3 + 2i gives lanes at -3, -1, 1 and 3. The car starts at -1, the second lane.
			float x = -3f + 2f * i;
			lanes[i] = Make("Lane" + i, new Vector3(x, 0, 0), road.transform).transform;
			GameObject spawn = Make("SpawnPoint" + i, new Vector3(x, 0, 60), road.transform);
			// Layer 2 is Unity's Ignore Raycast layer.
			spawn.layer = 2;
			Box(spawn, new Vector3(1.5f, 2, 8)).isTrigger = true;
			spawn.AddComponent<CheckFreeLine>();
			spawns[i] = spawn.transform;
		}
		GameObject car = Make("Car", new Vector3(-1, 0, 0));
		// As a child of the car, this point stays 6 units ahead of it.
		Transform rayTarget = Make("RayTarget", new Vector3(0, 0, 6), car.transform).transform;

		GameObject tiles = Make("GroundTiles", Vector3.zero);
		foreach (string tile in new[] { "Tile1", "Tile2", "Tile1b", "Tile2b" })
			Make(tile, Vector3.zero, tiles.transform).SetActive(false);

		GameObject bots = Make("Bots", Vector3.zero);
		for (int i = 1; i <= 6; i++)
		{
			GameObject bot = Make("Bot" + i, Vector3.zero, bots.transform);
			bot.layer = boti;
			Box(bot, new Vector3(1.2f, 1, 2));
			bot.SetActive(false);
		}
		GameObject obstacles = Make("Obstacles", Vector3.zero);
		for (int i = 1; i <= 3; i++)
		{
			GameObject obstacle = Make("Obstacle" + i, Vector3.zero, obstacles.transform);
			Box(obstacle, new Vector3(1.5f, 1, 1));
			Make("ObstaclePartA", new Vector3(-0.4f, 0, 0), obstacle.transform);
			Make("ObstaclePartB", new Vector3(0.4f, 0, 0), obstacle.transform);
			obstacle.SetActive(false);
		}
		GameObject bonuses = Make("Bonuses", Vector3.zero);
		// Each name keeps "Coin", "Health" or neither (time), because Bonus picks its value and
		// sound from the name: "CoinBonus1" gives 5 coins.
		foreach (string kind in new[] { "TimeBonus", "CoinBonus", "HealthBonus" })
			for (int i = 1; i <= 2; i++)
			{
				GameObject bonus = Make(kind + i, Vector3.zero, bonuses.transform);
				Box(bonus, new Vector3(1, 1, 1));
				bonus.SetActive(false);
			}
		GameObject explosions = Make("Explosions", Vector3.zero);
		GameObject[] smallExplosions = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			smallExplosions[i] = Make("SmallExplosion" + i, Vector3.zero, explosions.transform);
			smallExplosions[i].SetActive(false);
		}

		// the HUD, seen by the GUI camera
		GameObject hud = Make("HUD", new Vector3(0, 100, 0));
		GameObject infoBar = Make("InfoBar", new Vector3(0, 107, 0));
		TextMesh infoBarText = Make("InfoBarText", Vector3.zero, infoBar.transform).AddComponent<TextMesh>();
		GameObject infoBarPicture = Make("InfoBarPicture", new Vector3(-3, 0, 0), infoBar.transform);
		TextMesh achievementsText = Make("InfoBarTextAchievements", new Vector3(0, -0.5f, 0), infoBar.transform).AddComponent<TextMesh>();
		GameObject healthParent = Make("HealthBarHolder", new Vector3(-6, 4, 0), hud.transform);
		healthParent.AddComponent<Animation>();
		MeshRenderer healthBar = Make("HealthBar", Vector3.zero, healthParent.transform).AddComponent<MeshRenderer>();
		GameObject timeParent = Make("TimeBarHolder", new Vector3(6, 4, 0), hud.transform);
		timeParent.AddComponent<Animation>();
		MeshRenderer timeBar = Make("TimeBar", Vector3.zero, timeParent.transform).AddComponent<MeshRenderer>();
		GameObject[] icons = { Make("CoinIcon", new Vector3(-2, 4, 0), hud.transform), Make("HealthIcon", new Vector3(-6, 3, 0), hud.transform), Make("TimeIcon", new Vector3(6, 3, 0), hud.transform) };
		GameObject menuButton = Make("MenuButton", new Vector3(7.5f, 4, 0), hud.transform);
		// Left and right buttons share the button layer and a 2.5 by 1.5 box with the menu button,
		// so Click can reach all three.
		GameObject left = Make("ButtonSt", new Vector3(-6, -3.5f, 0), hud.transform);
		GameObject right = Make("ButtonDr", new Vector3(6, -3.5f, 0), hud.transform);
		foreach (GameObject button in new[] { menuButton, left, right })
		{
			button.layer = buttonLayer;
			Box(button, new Vector3(2.5f, 1.5f, 1));
		}
		foreach (GameObject button in new[] { left, right })
		{
			button.AddComponent<SpriteRenderer>();
			ChangeSpriteButtonStates states = button.AddComponent<ChangeSpriteButtonStates>();
			states.normalTexture = new Sprite();
			states.hoverTexture = new Sprite();
		}
		// At z 1 the background sits behind the HUD items at z 0 as the GUI Camera sees them from
		// z -10.
		SetObjectOrder order = Make("HUDBackground", new Vector3(0, 0, 1), hud.transform).AddComponent<SetObjectOrder>();
		order.gameObject.AddComponent<SpriteRenderer>();
		order.sortingLayerName = "HUD";
		order.orderInLayer = 1;

		holder.AddComponent<LevelManager>();
		InGameInterface ui = holder.AddComponent<InGameInterface>();
		ui.infoBar = infoBar;
		ui.infoBarText = infoBarText;
		ui.infoBarPicture = infoBarPicture;
		ui.infoBarTextAchievements = achievementsText;
		ui.healthBar = healthBar;
		ui.timeBar = timeBar;
		ui.coinText = Make("CoinText", new Vector3(-1, 4, 0), hud.transform).AddComponent<TextMesh>();
		ui.healthText = Make("HealthText", new Vector3(-5, 4, 0), hud.transform).AddComponent<TextMesh>();
		ui.timeText = Make("TimeText", new Vector3(5, 4, 0), hud.transform).AddComponent<TextMesh>();
		ui.distanceText = Make("DistanceText", new Vector3(0, 4, 0), hud.transform).AddComponent<TextMesh>();
		ui.collectableObjects = icons;

		CarController carController = holder.AddComponent<CarController>();
		carController.car = car.transform;
		carController.allowedPositions = lanes;
		carController.lineDestinationV = new[] { rayTarget };
		// The car's rays hit layer 0, where obstacles and bonuses stay because Make never changes
		// their layer, and the Boti layer of the bots.
		carController.layersToHit = (1 << 0) | (1 << boti);

		holder.AddComponent<RoadManager>().GroundTilesHolder = tiles.transform;
		BotManager botManager = holder.AddComponent<BotManager>();
		botManager.botsArray = bots.transform;
		botManager.spawnPosition = spawns;
		ExplosionManager explosionManager = holder.AddComponent<ExplosionManager>();
		explosionManager.smallExplosion = smallExplosions;
		explosionManager.bigExplosion = new GameObject[0];
		explosionManager.activeExplosions = new List<GameObject>();
		ObstacleManager obstacleManager = holder.AddComponent<ObstacleManager>();
		obstacleManager.obstacleArray = obstacles.transform;
		obstacleManager.spawnPosition = spawns;
		BonusManager bonusManager = holder.AddComponent<BonusManager>();
		bonusManager.bonusArray = bonuses.transform;
		bonusManager.spawnPosition = spawns;
		// Collected bonuses fly to these points in front of the car's view.
		bonusManager.cashPosition = Make("CashTarget", new Vector3(-4, 6, 8)).transform;
		bonusManager.timePosition = Make("TimeTarget", new Vector3(4, 6, 8)).transform;
		bonusManager.healthPosition = Make("HealthTarget", new Vector3(-6, 6, 8)).transform;
		holder.AddComponent<TimeManager>();
		// Disabled scripts still get Awake when the holder turns active. OnEnable, Start and
		// Update wait until something enables them again.
		foreach (Behaviour script in holder.GetComponents<Behaviour>())
			script.enabled = false;
		holder.SetActive(true);

		// The follow camera is built last, outside the holder, with the car as its target.
		GameObject followCamera = Make("Car Camera", new Vector3(0, 4, -8));
		followCamera.AddComponent<Camera>();
		followCamera.AddComponent<CameraController>().car = car.transform;
	}
}
