/*
 * Runs the upgrades screen, where coins buy or refund single steps of three shared stats in
 * ProjectReferences: max time, max life and acceleration. Start resets stats above 500 to their
 * defaults and counts the upgrades already bought as each stat's distance above its default. It
 * then finds the bar, price and label objects by name and subscribes to button, coin and key
 * events. Prices grow by 6 coins per upgrade already bought, and a refund returns half the current
 * price. DisableInterface saves stats and coins; OnDestroy also requests a cloud save.
 */
using UnityEngine;

public class Upgrades : MonoBehaviour
{
	//bar scale
	private GameObject timeBarValue;
	private GameObject lifeBarValue;
	private GameObject accBarValue;
	
	private TextMesh coinsValue;
	
	//prices
	private int timePrice = 10;
	/// <summary>
	/// Base prices, and the amount each purchase adds to its stat.
	/// </summary>
	private int timeBonusValue = 1;
	
	private int lifePrice = 5;
	private int lifeBonusValue = 1;
	
	private int accPrice = 15;
	private int accBonusValue = 1;

	private TextMesh timePriceText;
	private TextMesh lifePriceText;
	private TextMesh accPriceText;

	/// <summary>
	/// Recomputed by UpdateValues and read by the Buy methods, so UpdateValues must run before the
	/// first purchase; EnableInterface ensures this.
	/// </summary>
	private int realTimePrice;
	private int realLifePrice;
	private int realAccPrice;

	/// <summary>
	/// Number of steps bought per stat; refunds are allowed only while the count is above zero.
	/// </summary>
	private int currentTimeUpgrade;
	private int currentLifeUpgrade;
	private int currentAccelerationUpgrade;

	// Use this for initialization
	void Start ()
	{
		// Any stat above 500 is reset to its default before the counts are derived.
		if(ProjectReferences.maxTime > 500)
			{
			ProjectReferences.maxTime = (int)ProjectReferences.defaultTIme;
			}

		if(ProjectReferences.maxLife > 500)
			{
			ProjectReferences.maxLife = (int)ProjectReferences.defaultLife;
			}

		if(ProjectReferences.acceleration > 500)
			{
			ProjectReferences.acceleration = (int)ProjectReferences.defaultAcceleration;
			}

		// Example: maxTime 23 with a default of 20 gives 3 bought, so the time price is 10 + 3*6 =
		// 28.
		currentTimeUpgrade = (int) (ProjectReferences.maxTime - ProjectReferences.defaultTIme);
		currentLifeUpgrade = (int) (ProjectReferences.maxLife - ProjectReferences.defaultLife);
		currentAccelerationUpgrade = (int) (ProjectReferences.acceleration - ProjectReferences.defaultAcceleration);

		// A stat below its default counts as zero upgrades rather than a negative count.
		if(currentTimeUpgrade < 0)
			{
			currentTimeUpgrade = 0;
			}
	
		if(currentLifeUpgrade < 0)
			{
			currentLifeUpgrade = 0;
			}

		if(currentAccelerationUpgrade < 0)
			{
			currentAccelerationUpgrade = 0;
			}

		ProjectReferences.oldInterface = gameObject.name;
		
		//move out of camera view
		transform.position = new Vector3(0 , 100 , 0);
		
		// GameObject.Find finds only active objects; each named object must exist when Start runs,
		// or these lookups throw.
		timeBarValue = GameObject.Find("ShopBar_Blue");
		lifeBarValue = GameObject.Find("ShopBar_Red");
		accBarValue = GameObject.Find("ShopBar_Green");
		
		coinsValue = GameObject.Find("CoinValueTextUpgrades").GetComponent<TextMesh>();

		timePriceText = GameObject.Find("TimeValueText").GetComponent<TextMesh>();
		lifePriceText = GameObject.Find("HealthValueText").GetComponent<TextMesh>();
		accPriceText = GameObject.Find("AccValueText").GetComponent<TextMesh>();

		// The old labels are removed, and the replacement labels are filled from TextManager by
		// text id.
		Destroy(GameObject.Find("TimeText"));
		Destroy(GameObject.Find("LifeText"));
		Destroy(GameObject.Find("AccelerationText"));

		TextManager.GetTextToMatchCollider(TextIds.time_id,GameObject.Find("TimeTextNew").GetComponent<TextMesh>());

		TextManager.GetTextToMatchCollider(TextIds.life_id,GameObject.Find("LifeTextNew").GetComponent<TextMesh>());

		TextManager.GetTextToMatchCollider(TextIds.acceleration_id,GameObject.Find("AccelerationTextNew").GetComponent<TextMesh>());
		TextManager.GetTextToMatchCollider(TextIds.play_id,GameObject.Find("PlayGameButtonTextNew").GetComponent<TextMesh>());
		TextManager.GetTextToMatchCollider(TextIds.mainMenu_id,GameObject.Find("MainMenuButtonTextNew").GetComponent<TextMesh>());


		EnableInterface();
	}

	public void EnableInterface()
	{
		Debug.Log("Enable Upgrades add click actions");

		ButtonEvents.onButtonClick += new ButtonEvents.ButtonClicked(PerformClickActions);
		// The coin event reruns UpdateValues, so the displayed values follow coin changes made
		// elsewhere.
		GeneralEvents.onCoinsUpdate += new GeneralEvents.CoinsUpdate(UpdateValues);

		KeyEvents.onKeyPressed += new KeyEvents.KeyPressed(KeyPressedEventHandler);

		UpdateValues();
	}

	public void DisableInterface()
	{
		Debug.Log("DISABLE Upgrades remove click actions");

		ButtonEvents.onButtonClick -= new ButtonEvents.ButtonClicked(PerformClickActions);
		GeneralEvents.onCoinsUpdate -= new GeneralEvents.CoinsUpdate(UpdateValues);

		KeyEvents.onKeyPressed -= new KeyEvents.KeyPressed(KeyPressedEventHandler);

		// Saving happens on every disable, including the one called from OnDestroy.
		SaveValues();
	}

	void OnDestroy()
	{
		// The cloud save is requested before DisableInterface writes the local values.
		SaveManager.CloudSave();
		DisableInterface();
	}

	void KeyPressedEventHandler(KeyCode keycode)
	{
		// Escape returns to the title screen only while the GUI camera is the input manager's main
		// camera.
		if((ProjectReferences.InputManagerRef.mainCamera == ProjectReferences.guiCameraRef) && (keycode == KeyCode.Escape))
		{
			DisableInterface();
			ProjectReferences.GameManagerRef.LoadInterface("TitleScreen");
		}
	}
	
	/// <summary>
	/// Dispatches by button name; each handled button plays the click sound first.
	/// </summary>
	void PerformClickActions(string buttonName)
	{
		if (buttonName == "CloseButtonUpgrades")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1 , false);
			Debug.Log("CloseButtonUpgrades");
			DisableInterface();
			ProjectReferences.GameManagerRef.LoadInterface("TitleScreen");
		}
		
		if (buttonName == "PlayGameButton")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1 , false);
			Debug.Log("PlayGameButton");
			DisableInterface();
			ProjectReferences.GameManagerRef.LoadMainGame();
		}
		
		if (buttonName == "AddTime")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1 , false);

			BuyTime(1);
		}
		
		if (buttonName == "RemoveTime")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1 , false);
			BuyTime(-1);
		}
		
		if (buttonName == "AddLife")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1 , false);
			BuyLife(1);
		}
		
		if (buttonName == "RemoveLife")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1 , false);
			BuyLife(-1);
		}
		
		if (buttonName == "AddAcc")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1 , false);
			BuyAcceleration(1);
		}
		
		if (buttonName == "RemoveAcc")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3", 1 , false);
			BuyAcceleration(-1);
		}
	}
	
	public void UpdateValues()
	{
		Debug.Log(ProjectReferences.maxTime + " life " + ProjectReferences.maxLife);

		// Bars scale with the raw stat; life is divided by 200, the others by 100.
		timeBarValue.transform.localScale = new Vector3(ProjectReferences.maxTime / 100, 1, 1);
		lifeBarValue.transform.localScale = new Vector3(ProjectReferences.maxLife / 200, 1, 1);
		accBarValue.transform.localScale = new Vector3(ProjectReferences.acceleration / 100, 1, 1);

		coinsValue.text = ProjectReferences.coins.ToString();

		Debug.Log("AAAAAAAAAAAAAAAA"+currentLifeUpgrade);


		// Example: with 2 life upgrades bought, the life price is 5 + 2*6 = 17.
		realTimePrice = timePrice + (currentTimeUpgrade*6);
		realLifePrice = lifePrice + (currentLifeUpgrade*6);
		realAccPrice = accPrice + (currentAccelerationUpgrade*6);

		timePriceText.text = realTimePrice + " $";
		lifePriceText.text = realLifePrice + " $";
		accPriceText.text = realAccPrice +  " $";
	}

	void SaveValues()
	{
		Debug.Log("SAVE");

		SaveManager.Save(SaveManager.SavedItems.Acceleration , ProjectReferences.acceleration);
		
		SaveManager.Save(SaveManager.SavedItems.Coins , ProjectReferences.coins);

		SaveManager.Save(SaveManager.SavedItems.MaxLife , ProjectReferences.maxLife);

		SaveManager.Save(SaveManager.SavedItems.MaxTime , ProjectReferences.maxTime);
		
		// Also stores the current local time as a string.
		SaveManager.Save(SaveManager.SavedItems.CurrentTime , System.DateTime.Now.ToString());
	}

	/// <summary>
	/// A type of 1 buys and any other value refunds. The refund uses the price already raised by
	/// the last purchase: with 3 bought the price is 28, so the refund is 14 and the price then
	/// falls to 22. An odd price rounds down, so 29 refunds 14.
	/// </summary>
	void BuyTime(int type = 1)
	{
		if(type == 1)
		{
			if(ProjectReferences.coins >= realTimePrice)
			{
				ProjectReferences.coins -= realTimePrice;
				ProjectReferences.maxTime += timeBonusValue;

				currentTimeUpgrade ++;
			}
			else
			{
				Debug.Log("not enough money");

				ShowNotEnoughMoneyPopup();
			}
		}
		else
		{
			if(currentTimeUpgrade > 0)
			{
				ProjectReferences.maxTime -= timeBonusValue;
				ProjectReferences.coins += realTimePrice/2;

				currentTimeUpgrade --;
				if(currentTimeUpgrade < 0)
					{
					currentTimeUpgrade = 0;
					}
			}
		}

		UpdateValues();
	}

	/// <summary>
	/// Same buy and refund rules as BuyTime, using the life price and bonus.
	/// </summary>
	void BuyLife(int type = 1)
	{
		if(type == 1)
		{
			if(ProjectReferences.coins >= realLifePrice)
			{	
				ProjectReferences.coins -= realLifePrice;
				ProjectReferences.maxLife += lifeBonusValue;

				currentLifeUpgrade ++;
			}
			else
			{
				Debug.Log("not enough money");

				ShowNotEnoughMoneyPopup();
			}
		}
		else
		{
			if(currentLifeUpgrade > 0)
			{
				ProjectReferences.coins += realLifePrice/2;

				ProjectReferences.maxLife -= lifeBonusValue;

				currentLifeUpgrade --;
				if(currentLifeUpgrade < 0)
					{
					currentLifeUpgrade = 0;
					}
			}
		}

		UpdateValues();
	}

	/// <summary>
	/// Same buy and refund rules as BuyTime, using the acceleration price and bonus.
	/// </summary>
	void BuyAcceleration(int type = 1)
	{
		if(type == 1)
		{
			if(ProjectReferences.coins >= realAccPrice)
			{	
				ProjectReferences.coins -= realAccPrice;
				ProjectReferences.acceleration += accBonusValue;

				currentAccelerationUpgrade ++;

			}
			else
			{
				Debug.Log("not enough money");

				ShowNotEnoughMoneyPopup();
			}
		}
		else
		{
			if(currentAccelerationUpgrade > 0)
			{
				ProjectReferences.coins += realAccPrice/2;

				ProjectReferences.acceleration -= accBonusValue;

				currentAccelerationUpgrade --;
				if(currentAccelerationUpgrade < 0)
					{
					currentAccelerationUpgrade = 0;
					}
			}
		}

		UpdateValues();
	}

	/// <summary>
	/// Called by each Buy method when coins are below the current price.
	/// </summary>
	void ShowNotEnoughMoneyPopup()
	{
		ProjectReferences.GameManagerRef.LoadPopup("NotEnoughMoneyPopup" , string.Empty , string.Empty , null);
	}
}
