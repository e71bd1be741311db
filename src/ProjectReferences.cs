/*
 * Holds global game state in static fields: manager components found in the current scene, camera
 * objects, status flags, run counters and player values read from saves. MakeTitleReferences and
 * MakeLevelReferences run once per scene. Each refreshes the cameras, takes components from a
 * named holder object, runs Reset and then tells GameManager its setup is complete, so Reset's
 * values are in place before that callback. LoadLocalSave and LoadShareSave copy saved values
 * through SaveManager.Load, passing the default fields as its last argument.
 */
using UnityEngine;

public class ProjectReferences : MonoBehaviour {

	/// <summary>
	/// MakeTitleReferences sets the input, game, tween, assets, sound, advertisement and font
	/// managers; MakeLevelReferences sets the rest.
	/// </summary>
	public static AssetsLoader AssetsLoaderRef;
	public static InputManager InputManagerRef;
	public static InGameInterface InGameInterfaceRef;
	public static GameManager GameManagerRef;
	public static LevelManager LevelManagerRef;
	public static CarController CarControllerRef;
	public static RoadManager RoadManagerRef;
	public static CustomTween CustomTweenRef;
	public static BotManager BotManagerRef;
	public static ExplosionManager ExplosionManagerRef;
	public static ObstacleManager ObstacleManagerRef;
	public static BonusManager BonusManagerRef;
	public static TimeManager TimeManagerRef;
	public static SoundManager SoundManagerRef;
	public static AdvertisementManager AdvertisementManagerRef;
	public static SuportedFonts SuportedFontsRef;
	
	public static GameObject mainCameraRef;
	public static GameObject guiCameraRef;
	public static GameObject popupCameraRef;
	
	public static GameObject currentInterface;
	public static string oldInterface;
	
	public static bool allReferencesDone;
	public static bool isPause;
	public static bool popupIsActive;
	public static bool transitionIsActive;
	public static bool gameOver;
	public static bool cloudDataLoaded;
	
	public static Vector3 initialCameraPoz;
	public static Vector3 initialCameraRot;

	public static float acceleration;
	/// <summary>
	/// These default values are passed to SaveManager.Load in LoadLocalSave next to the fields
	/// above them.
	/// </summary>
	public static float defaultAcceleration = 10f;
	
	public static float maxLife;
	public static float defaultLife = 100f;
	
	public static float maxTime;
	public static float defaultTIme = 20f;
	
	public static int coins;
	public static int levelCoins;
	/// <summary>
	/// Eight replay bonus amounts; nothing in this class reads them.
	/// </summary>
	public static int[] bonusForReplay = new int[]{100, 200, 300, 400, 500, 600, 700, 1000};

	public static float maxLevelSpeed;
	
	public static float distanceToNextBot;
	public static float distanceToNextObstacle;
	public static float distanceToNextTimeBonus;
	public static float distanceToNextLifeBonus;
	public static float distanceToNextCoinBonus;
	
	public static int currentLevel;
	public static float levelDistance;
	public static float distance;
	
	//SOCIAL MEDIA
	public static bool ShareFbTitle;
	public static bool ShareTwitterTitle;
	public static bool ShareFb;
	public static bool LikePage;
	public static bool InviteFriends;
	public static bool FollowUser;
	public static bool WatchVideo;
	
	public static bool errorOnLoadingCloudData;
	public static bool sideMenuIsActive;

	public static void MakeCameraRef() {
		mainCameraRef = GameObject.Find("Main Camera");
		guiCameraRef = GameObject.Find("GUI Camera");
		// GameObject.Find returns only active objects, and the title setup deactivates the popup
		// camera, so the held one is reactivated first to let the lookup below find it again.
		if(popupCameraRef){
			popupCameraRef.SetActive(true);
		}
		popupCameraRef = GameObject.Find("Popup Camera");
	}
	
	public static void MakeTitleReferences() {
		Debug.Log("make references");
		MakeCameraRef();
		// All title-scene components live on GeneralScriptsHolder; if that object is absent, Find
		// returns null and the GetComponent calls throw.
		GameObject scriptsHolder = GameObject.Find("GeneralScriptsHolder");
		InputManagerRef = scriptsHolder.GetComponent<InputManager>();
		GameManagerRef = scriptsHolder.GetComponent<GameManager>();
		CustomTweenRef = scriptsHolder.GetComponent<CustomTween>();
		AssetsLoaderRef = scriptsHolder.GetComponent<AssetsLoader>();
		SoundManagerRef = scriptsHolder.GetComponent<SoundManager>();
		try
 		{
			// If no AdvertisementManager object exists, Find returns null and GetComponent throws;
			// the catch logs and leaves the previous reference in place.
			AdvertisementManagerRef = GameObject.Find("AdvertisementManager").GetComponent<AdvertisementManager>();
 		}
 		catch
 		{
			Debug.Log("where are youuuu?");
 		}
 		SuportedFontsRef = scriptsHolder.GetComponent<SuportedFonts>();
		SoundManagerRef.SetCamera(mainCameraRef);
		popupCameraRef.SetActive(false);

		// Reset runs before GeneralInitializationsComplete, so the sound flags and run counters
		// are ready when GameManager continues.
		Reset();
		
		GameManagerRef.GeneralInitializationsComplete();
	}
	
	public static void MakeLevelReferences() {
		Debug.Log("Make level references");
		MakeCameraRef();
		// The level scene uses a holder named ScriptsHolder, separate from the title holder.
		GameObject scriptsHolder = GameObject.Find("ScriptsHolder");
		InGameInterfaceRef = scriptsHolder.GetComponent<InGameInterface>();
		LevelManagerRef = scriptsHolder.GetComponent<LevelManager>();
		CarControllerRef = scriptsHolder.GetComponent<CarController>();
		RoadManagerRef = scriptsHolder.GetComponent<RoadManager>();
		BotManagerRef = scriptsHolder.GetComponent<BotManager>();
		ExplosionManagerRef = scriptsHolder.GetComponent<ExplosionManager>();
		ObstacleManagerRef = scriptsHolder.GetComponent<ObstacleManager>();
		BonusManagerRef = scriptsHolder.GetComponent<BonusManager>();
		TimeManagerRef = scriptsHolder.GetComponent<TimeManager>();

		Reset();
		
		GameManagerRef.LevelInitializationsComplete();
	}
	
	public static void LoadLocalSave() {
		SaveManager.Load(SaveManager.SavedItems.Acceleration, out acceleration, defaultAcceleration);
		SaveManager.Load(SaveManager.SavedItems.MaxLife, out maxLife, defaultLife);
		SaveManager.Load(SaveManager.SavedItems.MaxTime, out maxTime, defaultTIme);
		SaveManager.Load(SaveManager.SavedItems.Coins, out coins, 0);
	}
	
	public static void LoadShareSave() {
		SaveManager.Load(SaveManager.SavedItems.ShareFbTitle, out ShareFbTitle, false);
		SaveManager.Load(SaveManager.SavedItems.ShareTwitterTitle, out ShareTwitterTitle, false);
		SaveManager.Load(SaveManager.SavedItems.ShareFb, out ShareFb, false);
		SaveManager.Load(SaveManager.SavedItems.LikePage, out LikePage, false);
		SaveManager.Load(SaveManager.SavedItems.InviteFriends, out InviteFriends, false);
		SaveManager.Load(SaveManager.SavedItems.FollowUser, out FollowUser, false);
		SaveManager.Load(SaveManager.SavedItems.WatchVideo, out WatchVideo, false);
	}
	
	/// <summary>
	/// Re-reads the fx and music flags from saves and restarts sound. It then sets run counters to
	/// start values: distance, level and level coins to 0, max speed to 50, level length to 1000,
	/// and the first spawn distances for bots, obstacles and bonuses.
	/// </summary>
	public static void Reset() {
		SaveManager.Load(SaveManager.SavedItems.FxVolume, out SoundManager.fxOn, true);
		SaveManager.Load(SaveManager.SavedItems.MusicVolume, out SoundManager.musicOn, true);
		SoundManager.StartSound();

		distance = 0;
		currentLevel = 0;
		levelCoins = 0;
		maxLevelSpeed = 50f;
		distanceToNextBot = 25f;
		distanceToNextObstacle = 70f;
		distanceToNextTimeBonus = 212f;
		distanceToNextCoinBonus = 280f;
		distanceToNextLifeBonus = 100f;
		levelDistance = 1000f;
	}
}
