/*
 * Drives the in-game display: coin, health and time bonus events become counter, bar and
 * icon-pulse updates, and the level or tutorial banner is tweened between y 105 (shown) and 107
 * (hidden). The in-game menu opens from the menu button, Escape or an application pause. Bars are
 * drawn through their material's "_Cutoff" value, and each bar's parent Animation runs only while
 * that bar is in its warning range.
 */
using System;
using UnityEngine;

public class InGameInterface : MonoBehaviour
{
	public GameObject infoBar;
	public TextMesh infoBarText;
	public GameObject infoBarPicture;
	public TextMesh infoBarTextAchievements;
	public MeshRenderer healthBar;
	public MeshRenderer timeBar;
	public TextMesh coinText;
	public TextMesh healthText;
	public TextMesh timeText;
	public TextMesh distanceText;
	public GameObject[] collectableObjects;
	/// <summary>
	/// Cleared by ShowLevel and ShowTutorial and set by HideLevel and HideTutorial; DisableCamera
	/// turns the popup camera off only while it is set, so a banner shown again within the
	/// one-second delay keeps the camera on.
	/// </summary>
	private bool allowDisable;
	private bool timeAnimationActive;
	private bool healthAnimationActive;

	private void OnEnable()
	{
		Debug.Log("Enable in game interface");
		ButtonEvents.onButtonClick += this.PerformClickActionsInGameInterface;
		KeyEvents.onKeyPressed += this.KeyPressedEventHandler;
		GeneralEvents.onBonusCollected += this.BonusCollected;
		this.healthBar.gameObject.transform.parent.GetComponent<Animation>().enabled = false;
		this.timeBar.gameObject.transform.parent.GetComponent<Animation>().enabled = false;
		this.timeAnimationActive = false;
		this.healthAnimationActive = false;
	}

	private void OnDisable()
	{
		Debug.Log("Disable in game interface");
		ButtonEvents.onButtonClick -= this.PerformClickActionsInGameInterface;
		KeyEvents.onKeyPressed -= this.KeyPressedEventHandler;
		GeneralEvents.onBonusCollected -= this.BonusCollected;
	}

	private void OnDestroy()
	{
		Debug.Log("DISABLE IN GAME INTERFACE");
		ButtonEvents.onButtonClick -= this.PerformClickActionsInGameInterface;
		GeneralEvents.onBonusCollected -= this.BonusCollected;
	}

	public void ShowLevel(string currentLevel)
	{
		Debug.Log("show me your level! " + currentLevel);
		this.allowDisable = false;
		ProjectReferences.popupCameraRef.SetActive(true);
		this.infoBarText.text = "Level " + currentLevel;
		this.infoBarPicture.SetActive(false);
		// Tweens the banner down to y 105 in 0.5 s; LevelShown, whose name is passed here with
		// this object, is not called directly anywhere in this class.
		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", this.infoBar, 0f, 105f, 0f, 0.5f, iTween.EaseType.easeOutElastic, true, "LevelShown", base.gameObject, 0f, string.Empty);
	}

	public void ShowTutorial(string tutorialText)
	{
		Debug.Log("SHOW TUTORIAL");
		this.allowDisable = false;
		ProjectReferences.popupCameraRef.SetActive(true);
		this.infoBarText.text = tutorialText;
		// Snaps the banner to its hidden y of 107 first, so the tween always starts from the same
		// place even if a previous banner is still showing.
		this.infoBar.transform.localPosition = new Vector3(0f, 107f, 0f);
		this.infoBarPicture.SetActive(false);
		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", this.infoBar, 0f, 105f, 0f, 1f, iTween.EaseType.easeOutElastic, true, "OnCompleteTween", null, 0f, string.Empty);
	}

	public void ShowAchievement(TextIds achievementId, string spriteName)
	{
	}

	public void ShowAchievement(string achievementId, string spriteName)
	{
	}

	private void LevelShown()
	{
		base.Invoke("HideLevel", 0.1f);
	}

	private void HideLevel()
	{
		this.allowDisable = true;
		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", this.infoBar.gameObject, 0f, 107f, 0f, 0.3f, iTween.EaseType.linear, true, "OnCompleteTween", null, 0f, string.Empty);
	}

	public void HideTutorial()
	{
		this.allowDisable = true;
		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", this.infoBar.gameObject, 0f, 107f, 0f, 0.3f, iTween.EaseType.linear, true, "OnCompleteTween", null, 0f, string.Empty);
		// The 1 s delay is longer than the 0.3 s hide tween, and allowDisable is checked when the
		// delay ends, not now.
		base.Invoke("DisableCamera", 1f);
	}

	private void DisableCamera()
	{
		if (this.allowDisable)
		{
			ProjectReferences.popupCameraRef.SetActive(false);
		}
	}

	private void Update()
	{
		// Shows the level times 1000 plus the distance, truncated to an int; level 2 at distance
		// 345.6 reads 2345.
		this.distanceText.text = ((int)(ProjectReferences.currentLevel * 1000 + ProjectReferences.distance)).ToString();
	}

	public void SetTime(float timePercent)
	{
		// Clamps to 0.98 so the bar never reads quite full, turns the warning animation on below
		// 0.2, and writes 1 minus timePercent as the cutoff: 0.5 gives 0.5, and 1.2 gives 0.02.
		if (timePercent > 0.98f)
		{
			timePercent = 0.98f;
		}
		if (timePercent < 0.2)
		{
			if (!this.timeAnimationActive)
			{
				this.timeBar.gameObject.transform.parent.GetComponent<Animation>().enabled = true;
				this.timeAnimationActive = true;
			}
		}
		else if (this.timeAnimationActive)
		{
			this.timeBar.gameObject.transform.parent.GetComponent<Animation>().enabled = false;
			this.timeAnimationActive = false;
		}
		this.timeBar.GetComponent<Renderer>().material.SetFloat("_Cutoff", 1f - timePercent);
	}

	public void UpdateTime(float valueToAdd)
	{
		ProjectReferences.TimeManagerRef.UpdateTime(valueToAdd);
	}

	public void SetHealth(float lostHealthFraction)
	{
		UnityEngine.Debug.Log("SET HEALTH");
		// Unlike SetTime, the value is written as it is, so this takes the lost fraction: it is
		// raised to at least 0.02, and the warning animation runs above 0.75.
		if (lostHealthFraction < 0.02f)
		{
			lostHealthFraction = 0.02f;
		}
		if (lostHealthFraction > 0.75)
		{
			if (!this.healthAnimationActive)
			{
				this.healthBar.gameObject.transform.parent.GetComponent<Animation>().enabled = true;
				this.healthAnimationActive = true;
			}
		}
		else if (this.healthAnimationActive)
		{
			this.healthBar.gameObject.transform.parent.GetComponent<Animation>().enabled = false;
			this.healthAnimationActive = false;
		}
		this.healthBar.GetComponent<Renderer>().material.SetFloat("_Cutoff", lostHealthFraction);
	}

	public void UpdateHealth(float valueToAdd)
	{
		float healthBarValue = this.healthBar.GetComponent<Renderer>().material.GetFloat("_Cutoff");
		// Works out as 1 minus cutoff plus valueToAdd / maxLife, clamped at 0.98 and stored as 1
		// minus that; with maxLife 100, cutoff 0.4 and valueToAdd 10 this gives 0.7, so the new
		// cutoff is 0.3.
		healthBarValue = (ProjectReferences.maxLife - (ProjectReferences.maxLife * healthBarValue - valueToAdd)) / ProjectReferences.maxLife;
		if (healthBarValue > 0.98)
		{
			healthBarValue = 0.98f;
		}
		this.healthBar.GetComponent<Renderer>().material.SetFloat("_Cutoff", 1f - healthBarValue);
		ProjectReferences.CarControllerRef.UpdateCarLife();
	}

	public void SetCoins(float coins)
	{
		this.coinText.text = coins.ToString();
	}

	public void UpdateCoins(int valueToAdd)
	{
		ProjectReferences.coins += valueToAdd;
		ProjectReferences.levelCoins += valueToAdd;
		this.coinText.text = ProjectReferences.coins.ToString();
	}

	private void KeyPressedEventHandler(KeyCode keyName)
	{
		// Escape opens the menu only while the input manager ray-casts through the GUI camera.
		if (ProjectReferences.InputManagerRef.mainCamera == ProjectReferences.guiCameraRef && keyName == KeyCode.Escape)
		{
			this.ShowInGameMenu();
		}
	}

	private void PerformClickActionsInGameInterface(string buttonName)
	{
		if (buttonName == "MenuButton")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1f, false);
			this.ShowInGameMenu();
		}
	}

	private void ShowInGameMenu()
	{
		ProjectReferences.GameManagerRef.LoadPopup("InGameMenu", string.Empty, string.Empty, null);
	}

	private void BonusCollected(GameObject bonus, float bonusValue)
	{
		// Names are checked in this order, so a name containing both "Coin" and "Health" counts as
		// a coin, and a name with neither is a time bonus; the index picks the collectableObjects
		// icon to pulse.
		if (bonus.name.Contains("Coin"))
		{
			this.MakeCollectAnimation(0);
			this.UpdateCoins((int)bonusValue);
		}
		else if (bonus.name.Contains("Health"))
		{
			this.MakeCollectAnimation(1);
			this.UpdateHealth(bonusValue);
		}
		else
		{
			this.MakeCollectAnimation(2);
			this.UpdateTime(bonusValue);
		}
	}

	private void MakeCollectAnimation(int objIndex)
	{
		// Scales the icon to 1.5 over 0.2 s; the name "RevertObject" plus objIndex matches
		// RevertObject0, 1 or 2, which scale it back to 1, so objIndex must stay between 0 and 2.
		ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo", this.collectableObjects[objIndex], 1.5f, 1.5f, 1.5f, 0.2f, iTween.EaseType.linear, true, "RevertObject" + objIndex, base.gameObject, 0f, string.Empty);
	}

	private void RevertObject0()
	{
		ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo", this.collectableObjects[0], 1f, 1f, 1f, 0.2f, iTween.EaseType.linear, true, "OnCompleteTween", null, 0f, string.Empty);
	}

	private void RevertObject1()
	{
		ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo", this.collectableObjects[1], 1f, 1f, 1f, 0.2f, iTween.EaseType.linear, true, "OnCompleteTween", null, 0f, string.Empty);
	}

	private void RevertObject2()
	{
		ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo", this.collectableObjects[2], 1f, 1f, 1f, 0.2f, iTween.EaseType.linear, true, "OnCompleteTween", null, 0f, string.Empty);
	}

	private void OnApplicationPause(bool pauseState)
	{
		Debug.Log("PAUSE");
		// Pausing opens the in-game menu unless a popup is already open; resuming does nothing.
		if (pauseState && !ProjectReferences.popupIsActive)
		{
			this.ShowInGameMenu();
		}
	}
}
