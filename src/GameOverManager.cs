/*
 * Runs the game-over screen. On `Start` it saves progress, scales the labels for the current
 * language, works out the final distance score and updates the high score. It also shows the
 * first-upgrade tip once and fills in the coin, level and distance texts. Button and key events
 * are subscribed in `EnableInterface` and removed in `OnDestroy`; those events are static, so the
 * pairing keeps a destroyed screen from still receiving clicks. Ad pacing relies on
 * `GameManager`'s static restart counter and `reclamaRandom`.
 */
using UnityEngine;

public class GameOverManager : MonoBehaviour{
	//sprites
	SpriteRenderer totalCoinsLabel;
	SpriteRenderer levelCoinsLabel;
	SpriteRenderer distanceLabel;
	Sprite[] Sprites;
	
	public static int restarts = 0;
	
	//texts
	TextMesh coinsValue;
	TextMesh levelText;
	TextMesh levelCoinsValue;
	TextMesh distanceTextValue;
	
	//high score
	float highScore;

	void Start() {
		
		ProjectReferences.AdvertisementManagerRef.LoadInterstitialAdd ();
		
		// Cycles through 1, 2, 3, 0 on successive game-over screens, because reaching 4 resets the
		// counter to 0.
		restarts++;
		if(restarts > 3){
			restarts = 0;
		}

		SaveManager.CloudSave();

		totalCoinsLabel = GameObject.Find ("TotalCoinsLabel").GetComponent<SpriteRenderer> ();
		levelCoinsLabel = GameObject.Find ("LevelCoinsLabel").GetComponent<SpriteRenderer> ();
		distanceLabel = GameObject.Find ("DistanceLabel").GetComponent<SpriteRenderer> ();
		levelText = GameObject.Find ("LevelText").GetComponent<TextMesh> ();
		//textul daca nu e english
		if (TextManager.currentLanguage != SuportedLanguages.EN) {
			Sprites = Resources.LoadAll<Sprite> ("Loc/" + TextManager.currentLanguage);
		
			float textWidth = 1;
			float labelWidth = 1;

			if (TextManager.currentLanguage == SuportedLanguages.FR) {
				labelWidth = 0.78f;
				textWidth = 0.74f;
			}
			if (TextManager.currentLanguage == SuportedLanguages.ES) {
				labelWidth = 0.68f;
				textWidth = 0.51f;
			}
			if (TextManager.currentLanguage == SuportedLanguages.DE) {
				labelWidth = 1f;
				textWidth = 0.59f;
			}
			if (TextManager.currentLanguage == SuportedLanguages.IT) {
				labelWidth = 0.83f;
				textWidth = 0.63f;
			}
			if (TextManager.currentLanguage == SuportedLanguages.RU) {
				labelWidth = 0.80f;
				textWidth = 0.64f;
			}
			// The total-coins label uses `textWidth`, while the other labels share `labelWidth`.
			totalCoinsLabel.transform.localScale = new Vector3 (textWidth, textWidth, textWidth);
			levelCoinsLabel.transform.localScale = new Vector3 (labelWidth, labelWidth, labelWidth);
			distanceLabel.transform.localScale = new Vector3 (labelWidth, labelWidth, labelWidth);
			levelText.transform.localScale = new Vector3 (labelWidth, labelWidth, labelWidth);

		}
		// Moves the screen's root object to y = 100.
		transform.position = new Vector3(0f, 100f, 0f);
		
		// The cast applies to the whole sum, so the fraction is dropped. Example: level 3 with
		// `distance` 245.7 gives 3245.7, which becomes "3245".
		string distance = ((int)(ProjectReferences.currentLevel * 1000 + ProjectReferences.distance)).ToString ();
		
		//tutorial upgrade
		bool initialUpgradeDone = false;
		// `FirstUpgrade` defaults to false, so the tutorial branch runs only on the first game
		// over and then saves true. Later visits remove the help background's parent object
		// instead.
		SaveManager.Load (SaveManager.SavedItems.FirstUpgrade, out initialUpgradeDone, false);
		if (initialUpgradeDone == false) {
			initialUpgradeDone = true;
			SaveManager.Save(SaveManager.SavedItems.FirstUpgrade, initialUpgradeDone);
			Destroy (GameObject.Find ("HelpText"));
			TextManager.GetTextToMatchCollider (TextIds.helpUpgrade_id, GameObject.Find ("HelpTextNew").GetComponent<TextMesh> ());
		} else {
			Destroy (GameObject.Find("UpgradesHelpBg").transform.parent.gameObject);
		}
		
		//verificare highScore
		highScore = 0;
		float distanceFloat = 0;
		SaveManager.Load (SaveManager.SavedItems.TotalScore, out highScore, highScore);
		float.TryParse (distance, out distanceFloat);

		// The record is replaced only when it is strictly beaten; a tie or lower score removes the
		// `HIGHSCORE` marker.
		if (distanceFloat > highScore) {
			
			highScore = distanceFloat;
			SaveManager.Save (SaveManager.SavedItems.TotalScore, highScore);
		} else {
			Destroy (GameObject.Find ("HIGHSCORE"));
		}

		SaveManager.Save (SaveManager.SavedItems.Coins, ProjectReferences.coins);
		Debug.Log ("highscore"+highScore.ToString());
		
		coinsValue = GameObject.Find ("CoinValueText").GetComponent<TextMesh> ();
		coinsValue.text = ProjectReferences.coins.ToString ();
		levelText.text = ProjectReferences.currentLevel.ToString ();
		levelCoinsValue = GameObject.Find ("CoinsLevel").GetComponent<TextMesh> ();
		levelCoinsValue.text = ProjectReferences.levelCoins.ToString ();
		distanceTextValue = GameObject.Find ("DistanceText").GetComponent<TextMesh> ();
		distanceTextValue.text = distance;
		
		
		EnableInterface();
	}
	
	/// <summary>
	/// Removes the static event handlers; without this, the static events would keep calling into a
	/// destroyed screen.
	/// </summary>
	void OnDestroy() {
		
		DisableInterface();
	}
	
	public void EnableInterface() {
		Debug.Log("EnablePopupManager add click actions");
		ButtonEvents.onButtonClick 		+= PerformClickActionsGameOver;
		KeyEvents.onKeyPressed 			+= KeyPressedEventHandler;
	}
	
	public virtual void DisableInterface() {
		Debug.Log("DISABLE POPUP MANAGER remove click actions");
		ButtonEvents.onButtonClick 		-= PerformClickActionsGameOver;
		KeyEvents.onKeyPressed 			-= KeyPressedEventHandler;
	}
	
	void KeyPressedEventHandler(KeyCode keyName) {
		// Escape is honoured only while input is on the GUI camera, meaning no popup currently
		// holds input.
		if(ProjectReferences.InputManagerRef.mainCamera == ProjectReferences.guiCameraRef) {
			if(keyName == KeyCode.Escape) {
				ProjectReferences.GameManagerRef.LoadTitleScreen();
			}
		}
	}

	public void PerformClickActionsGameOver (string buttonName){
		Debug.Log ("aaaaa"+buttonName);
		if(buttonName == "MainMenuButton"){
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1f, false);
			Debug.Log("main Menu");
			ProjectReferences.GameManagerRef.LoadTitleScreen();
		}
		if(buttonName == "RestartButton"){
			// The ad check runs before `LoadMainGame` increments the restart counter, so it sees
			// the count from before this restart.
			showAds();
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1f, false);
			Debug.Log("Restart");
			ProjectReferences.GameManagerRef.LoadMainGame();
		}
		if(buttonName == "UpgradeButton"){
			showAds ();
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1f, false);
			Debug.Log("Upgrade");
			ProjectReferences.GameManagerRef.LoadInterface("Upgrades");
		}
		if(buttonName == "ButtonMenu"){
			showAds ();
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1f, false);
			ProjectReferences.GameManagerRef.ShowMenu(gameObject);
		}
		if(buttonName == "UpgradesHelpBg"){
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1f, false);
			Destroy (GameObject.Find("UpgradesHelpBg").transform.parent.gameObject);
		}
	}
	
	private void showAds (){
		// An interstitial is shown once the restart count reaches the current random threshold and
		// wifi is active. The threshold is then re-rolled and the counter reset. Example: with a
		// threshold of 2, it takes two counted restarts to show the next ad.
		if (GameManager.numberOfLevelRestart >= GameManager.reclamaRandom && AdvertisementManager.wifiActive) {
			ProjectReferences.AdvertisementManagerRef.ShowInterstitialAdd();
			GameManager.setReclamaRandom ();
			GameManager.numberOfLevelRestart = 0;
		}

	}
	
	//for title screen
	private void LoadUpgrades(){
		Debug.Log("DESTROY POPUP");
		Destroy(gameObject);
		LoadingEvents.PopupDestroyedDone(gameObject, false);
		ProjectReferences.GameManagerRef.LoadPopup("Upgrades", name);
	}
	
	/// <summary>
	/// One-shot handler: it unsubscribes from `onAllDone` first, then stops the activity indicator
	/// and re-enables clicks.
	/// </summary>
	void AllLoaded(){
		GeneralEvents.onAllDone -= AllLoaded;
		GeneralFunctions.StopLoadingIndicator();
		
		EnableInterface();
		ProjectReferences.GameManagerRef.ShowMenu(gameObject);
	}
	
	void UpdateSprite(string spriteName, SpriteRenderer spriteRenderer){
		// Every sprite is checked, so if several share the name, the last match is the one used.
		foreach(Sprite sprite in Sprites) {
			if(sprite.name == spriteName) {
				spriteRenderer.sprite = sprite;
			}
		}
	}
	
	/// <summary>
	/// Builds the popup text from one of four cases. A sprite's name plus "_id" serves as the text
	/// key in place of `messageId`, and a non-zero reward adds a second line. Example: reward 50
	/// and no sprite gives the message text, a newline, then "50" and the coins text.
	/// </summary>
	void ShowConfirmationPopup(TextIds messageId, int reward = 0, Sprite sprite = null) {
		string popupText = string.Empty;
		if(reward != 0) {
			if(sprite != null) {
				popupText = TextManager.GetText(sprite.name + "_id") + "\n" + reward.ToString() + " " + TextManager.GetText(TextIds.coins_id);
			}
			else {
				popupText = TextManager.GetText(messageId) + "\n" + reward.ToString() + " " + TextManager.GetText(TextIds.coins_id);
			}
		}
		else {
			if(sprite != null) {
				popupText = TextManager.GetText(sprite.name + "_id");
			}
			else {
				popupText = TextManager.GetText(messageId);
			}
		}
		ProjectReferences.GameManagerRef.LoadPopup("GenericPopup", name, popupText, sprite);
	}
	
}
