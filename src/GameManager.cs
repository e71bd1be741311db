/*
 * Keeps a single persistent manager alive across scene loads and drives the game's flow: startup
 * loading, the intro ad, the title screen, level start, level transitions, game over and popups.
 * Control is passed along through static `LoadingEvents` and `AdvertisementManager` events. Each
 * load request subscribes a handler, and that handler removes its own subscription when it fires.
 * Shared state lives in `ProjectReferences`, mainly the camera references and the
 * `transitionIsActive` and `popupIsActive` flags, which other scripts read to decide how to
 * continue.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public bool showDebugText;
	public bool skipIntro;
	public bool dontSaveDataToCloud;

	bool inLevel;

	int todayBonus;
	int tomorrowBonus;
	
	/// <summary>
	/// Incremented by `LoadMainGame`, then compared against `reclamaRandom` and reset to 0 by
	/// `GameOverManager` when an interstitial is shown.
	/// </summary>
	public static int numberOfLevelRestart = 0;
	/// <summary>
	/// Starts at 0, so the first ad check passes as soon as wifi is active; afterwards
	/// `setReclamaRandom` keeps it between 1 and 3.
	/// </summary>
	public static int reclamaRandom = 0;
	/// <summary>
	/// Static, so it survives scene reloads and tells later copies of this object that a persistent
	/// instance already exists.
	/// </summary>
	private static bool created = false;
	
	void Awake()
	{
		if ( !created )
		{
			// this is the first instance - make it persist
			Debug.Log("First time");
			DontDestroyOnLoad(this.gameObject);
			created = true;
		}
		else
		{
			Debug.Log("exists");
			// `DestroyImmediate` removes the copy brought in by a reloaded scene at once, so only
			// the first instance keeps handling callbacks.
			DestroyImmediate(gameObject);
		}
	}
	
	// Use this for initialization
	void Start () {
		
		Debug.Log ("Start");
				
		ProjectReferences.MakeTitleReferences ();
		
		
	}
	
	/// <summary>
	/// Runs after general setup; input must be enabled and pointed at the GUI camera before saves
	/// load and the scene-specific flow begins.
	/// </summary>
	public void GeneralInitializationsComplete(){
		ProjectReferences.InputManagerRef.enabled = true;
		ProjectReferences.InputManagerRef.SetCamera(ProjectReferences.guiCameraRef);
		// Starting from any scene other than `TitleScreen` turns cloud saving off for this run.
		if(Application.loadedLevelName != "TitleScreen"){
			dontSaveDataToCloud = true;
		}
		LoadSavedItems();
	}


	

	
	/// <summary>
	/// The scene-specific flow in `ContinueLoadingSavedItems` starts before the camera pose is
	/// recorded and before the XML text and language are set, all within this same call.
	/// </summary>
	private void LoadSavedItems(){
		Debug.Log ("AICINU");
		ProjectReferences.LoadLocalSave();
		ContinueLoadingSavedItems ();
		ProjectReferences.initialCameraPoz = ProjectReferences.mainCameraRef.transform.position;
		ProjectReferences.initialCameraRot = ProjectReferences.mainCameraRef.transform.localEulerAngles;
		Debug.Log ("Load Items");
		TextManager.ReadXML("GameTextXML");
		SetLanguage();
	}
	
	void ContinueLoadingSavedItems() {
		GeneralFunctions.StopLoadingIndicator();
		if(Application.loadedLevelName == "TitleScreen"){
			// Without `skipIntro`, the full-screen ad plays first and the title screen appears
			// only when `AdsClosed` fires.
			if(!skipIntro){
				LoadItemsComplete();
			} else {
				ShowTitleScreen();
			}
		} else {
			inLevel = true;
			StartGame();	
		}
	}
	
	
	
	void SetLanguage(){
		Debug.Log("set language");
		int currentLanguage = 0;
		// If no language has been saved, the detected device language is used as the default.
		SaveManager.Load(SaveManager.SavedItems.CurrentLanguage, out currentLanguage, (int)LanguageDetection.GetDeviceLanguage());
		TextManager.SetCurrentLanguage((SuportedLanguages)currentLanguage);
	}
	
	public void LoadItemsComplete(){
		Debug.Log("Load items complete");
		ShowAds();
	}
	
	void ShowAds(){
		Debug.Log("Show ads");
		ProjectReferences.AdvertisementManagerRef.ShowFullScreenAdd(AdsSettings.bannerPreloader, 10);
		// Subscribed so that `AdsClosed` runs once; that handler unsubscribes itself before
		// showing the title screen.
		AdvertisementManager.onFullScreenAddClosed += AdsClosed;
	}
	
	public void AdsClosed(){
		Debug.Log("Ads closed");
		AdvertisementManager.onFullScreenAddClosed -= AdsClosed;
		ShowTitleScreen();
	}
	
	void InitUnibill(){
		Debug.Log("Initialize unibill");
	}
	
	void ShowAlmeRelLogo(){
		Debug.Log("Show almerel logo");
		Instantiate(Resources.Load("Logo/Logo_AlmeRel"));
	}
	
	public void LogoAnimationComplete(){
		Debug.Log("Logo animation complete");
	}
	
	void ShowVideo(){
		Debug.Log("Show video");
		VideoComplete();
	}
	
	public void VideoComplete(){
		Debug.Log("Video Complete");
		ShowTitleScreen();
	}
	
	public void CheckForReplayBonus() {
		Debug.Log ("BONUSSSSSSS!!!!!");
		int days = 0;
		if(int.TryParse(ReplayBonusManager.GetTimeDifference(), out days)) {
			// The day count is clamped to the last table index, so long absences keep getting the
			// final bonus. Example: with a table of 5 entries and `days` = 7, both bonuses use
			// index 4; with `days` = 2, they use indexes 2 and 3. If the text does not parse,
			// nothing is awarded.
			todayBonus = ProjectReferences.bonusForReplay[Mathf.Min(days, ProjectReferences.bonusForReplay.Length - 1)];
			tomorrowBonus = ProjectReferences.bonusForReplay[Mathf.Min(days + 1, ProjectReferences.bonusForReplay.Length - 1)];
			ProjectReferences.coins += todayBonus;
			SaveManager.Save(SaveManager.SavedItems.Coins, ProjectReferences.coins);
			LoadPopup("BonusPopup");
		}
	}
	
	public void ShowTitleScreen() {
		Debug.Log("Show title screen");
		LoadInterface("TitleScreen");		
		ProjectReferences.SoundManagerRef.AddLoopSound("MainSound", true, 1f, true);
	}

	/// <summary>
	/// Marks a transition in progress so that `LevelInitializationsComplete` later continues the
	/// transition instead of starting the level at once. Input stays off until `NewInterfaceLoaded`
	/// turns it back on.
	/// </summary>
	public void LoadMainGame() {
		ProjectReferences.transitionIsActive = true;
		Debug.Log("Game Manager -> Load main game");
		ProjectReferences.AssetsLoaderRef.LoadNewLevel("MainScene", false);
		LoadingEvents.onMiddleTransitionReached += MiddleTransitionReached;

		ScriptsManager.DisableInput();
		ProjectReferences.popupCameraRef.SetActive(true);
		numberOfLevelRestart ++;
		
	}
		
	void MiddleTransitionReached(){
		LoadingEvents.onMiddleTransitionReached -= MiddleTransitionReached;
		StartGame();
	}
	
	
	
	void StartGame(){
		Debug.Log("Start game");
		ProjectReferences.MakeLevelReferences();
	}
	
	/// <summary>
	/// With a transition active, level start is deferred: `NewInterfaceLoaded` starts it once the
	/// interface finishes loading in `MainScene`. Otherwise the level starts immediately.
	/// </summary>
	public void LevelInitializationsComplete(){
		ScriptsManager.EnableGameScripts();
		if(ProjectReferences.transitionIsActive) {
			Debug.Log("CONTINUE TRANSITION");
			ProjectReferences.AssetsLoaderRef.ContinueLevelTransition();
			LoadingEvents.onNewInterfaceLoadingDone += NewInterfaceLoaded;
		}
		else {
			Debug.Log("NO TRANSITION");
			ProjectReferences.LevelManagerRef.StartLevel();
		}
	}
	
	/// <summary>
	/// Shared completion handler for interface and scene loads. It refreshes the camera references,
	/// hides the popup camera, returns input to the GUI camera and clears the transition flag. A
	/// null interface in `MainScene` means the level itself was loaded, so the level starts here.
	/// </summary>
	void NewInterfaceLoaded(GameObject currentInterface) {
		ProjectReferences.MakeCameraRef ();
		ProjectReferences.popupCameraRef.SetActive(false);

		Debug.Log("Game Manager -> NewInterfaceLoaded");
		if(currentInterface != null) {
			Debug.Log("interface loaded-> " + currentInterface.name);
		}
		else if(Application.loadedLevelName == "MainScene") {
			Debug.Log("scene loaded-> " + Application.loadedLevelName);
			ProjectReferences.LevelManagerRef.StartLevel();
		}
		else {
			Debug.Log("scene loaded-> " + Application.loadedLevelName);
		}
		ProjectReferences.currentInterface = currentInterface;
		ScriptsManager.EnableInput(ProjectReferences.guiCameraRef);
		LoadingEvents.onNewInterfaceLoadingDone -= NewInterfaceLoaded;
		ProjectReferences.transitionIsActive = false;
	}

	
	public void LoadTitleScreen() {
		Debug.Log("Load title screen");
		ProjectReferences.transitionIsActive = true;
		ProjectReferences.AssetsLoaderRef.LoadInterfaceInNewLevel("TitleScreen", "TitleScreen", true);
		ScriptsManager.DisableInput();
		LoadingEvents.onNewInterfaceLoadingDone += NewInterfaceLoaded;
	}
	
	/// <summary>
	/// `parentPopup` is passed to the popup so it can reopen its parent later. `message` and
	/// `sprite` are used only by `GenericPopup`, and `BonusPopup` takes the values computed in
	/// `CheckForReplayBonus`.
	/// </summary>
	public void LoadPopup(string popupName, string parentPopup = "", string message = "", Sprite sprite = null) {
		Debug.Log("Load popup");
		GameObject currentPopup = ProjectReferences.AssetsLoaderRef.LoadPopup(popupName);
		switch (popupName) {
			case "InGameMenu":
				currentPopup.AddComponent<InGamePopup>().SetParent(parentPopup);
				ProjectReferences.LevelManagerRef.PauseGame();
			break;
			case "NotEnoughMoneyPopup":
				currentPopup.AddComponent<NotEnoughMoneyPopup>().SetParent(parentPopup);
				break;
			case "ExitPopup" :
				currentPopup.AddComponent<ExitPopup>().SetParent(parentPopup);
			break;
			case "GenericPopup" :
				currentPopup.AddComponent<GenericPopup>().SetParent(parentPopup);
				// An empty message leaves the popup's text unset. The picture is always applied,
				// and a null sprite makes `GenericPopup` remove its picture holder.
				if(message != string.Empty){
					currentPopup.GetComponent<GenericPopup>().SetPopupMessage(message);
				}
				currentPopup.GetComponent<GenericPopup>().SetPopupPicture(sprite);
			break;
			case "BonusPopup":
				currentPopup.AddComponent<BonusPopup>().SetBonusProperties(todayBonus, tomorrowBonus);
			break;
			case "InfoPopup":
				currentPopup.AddComponent<InfoPopup>();
				break;
			default:
				currentPopup.AddComponent<PopupManager>().SetParent(parentPopup);
			break;
		}
		// While a popup is open, input is routed through the popup camera. `PopupDestroyed` hands
		// it back to the GUI camera.
		ProjectReferences.popupCameraRef.SetActive(true);
		ScriptsManager.EnableInput(ProjectReferences.popupCameraRef);
		LoadingEvents.onPopupDestroyedDone += PopupDestroyed;
		ProjectReferences.popupIsActive = true;
	}
	
	public void LoadInterface(string interfaceName) {
		Debug.Log("Interface loaded" + ProjectReferences.currentInterface);
		ProjectReferences.AssetsLoaderRef.LoadNewInterface(interfaceName, ProjectReferences.currentInterface, true);
		LoadingEvents.onNewInterfaceLoadingDone += NewInterfaceLoaded;
	}
	
	/// <summary>
	/// When `closed` is false, the popup camera and its input stay active, because another popup is
	/// replacing this one; `popupIsActive` is still cleared in both cases.
	/// </summary>
	void PopupDestroyed(GameObject currentPopup, bool closed) {
		Debug.Log("POPUP DESTROYED closed= " + closed);
		if(closed) {
			ScriptsManager.EnableInput(ProjectReferences.guiCameraRef);
			ProjectReferences.popupCameraRef.SetActive(false);
		}
		LoadingEvents.onPopupDestroyedDone -= PopupDestroyed;
		
		ProjectReferences.popupIsActive = false;
	}
	
	
	
	public void ShowMenu(GameObject currentInterface){
	}
	
	/// <summary>
	/// Unlike `LoauUpgrades`, this marks a transition as active. Both disable `LevelManager` so the
	/// level stops updating while the new interface loads into `TitleScreen`.
	/// </summary>
	public void GameOver(){
		ProjectReferences.transitionIsActive = true;
		ProjectReferences.AssetsLoaderRef.LoadInterfaceInNewLevel("GameOver", "TitleScreen", true);
		ScriptsManager.DisableInput();
		LoadingEvents.onNewInterfaceLoadingDone += NewInterfaceLoaded;
		ProjectReferences.LevelManagerRef.enabled = false;
	}
	
	public void LoauUpgrades(){
		ProjectReferences.AssetsLoaderRef.LoadInterfaceInNewLevel("Upgrades", "TitleScreen", true);
		ScriptsManager.DisableInput();
		LoadingEvents.onNewInterfaceLoadingDone += NewInterfaceLoaded;
		ProjectReferences.LevelManagerRef.enabled = false;
	}
	
	void OnGUI(){
		// These are integer divisions that split the screen into a 4×10 grid, and the debug button
		// fills the bottom-right cell. Example: 1080×1920 gives units of 270 and 192, so the rect
		// is (810, 1728, 270, 192).
		float xUnits = Screen.width/4;
		float yUnits = Screen.height/10;
		if(showDebugText){
			if(GUI.Button(new Rect(xUnits * 3, yUnits * 9, xUnits, yUnits),"Clear")){
			}
		}
	}
	
	public static void setReclamaRandom(){
		// The integer overload excludes the upper bound, so the value is 1, 2 or 3.
		reclamaRandom = Random.Range (1, 4);
		Debug.Log ("RECLAMA RANDOM: "+ reclamaRandom);
	}
}
