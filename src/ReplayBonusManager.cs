/*
 * Tracks real-time cooldowns in PlayerPrefs by storing DateTime.Now as ToBinary text.
 * GetTimeDifference keeps a streak of consecutive days under fixed keys, while the SavedItems
 * overload of SaveTime and HasTimePassed handle timers keyed by the item's name.
 */
using UnityEngine;

public class ReplayBonusManager {

	static string timeToWait;
	static int consecutiveDays = 0;

	public static void  SaveTime()
	{
		PlayerPrefs.SetString ("sysString", System.DateTime.Now.ToBinary().ToString());
		PlayerPrefs.SetInt("consecutiveDays", consecutiveDays);
	}

	/// <summary>
	/// Returns the streak as text when a day has passed, otherwise an HH:MM:SS countdown. One
	/// elapsed day (24 to under 48 hours) adds one, and two or more reset the streak to 0; both
	/// save a new time. Saved at 10:00 and now 15:30, it returns 18:30:00 and keeps the old time.
	/// </summary>
	public static string GetTimeDifference()
	{
		if ( ! PlayerPrefs.HasKey ("sysString"))
		{
			SaveTime ();
			Debug.Log ("first time");
			return consecutiveDays.ToString();
		}

		System.DateTime now =  System.DateTime.Now;
		System.DateTime savedDate = System.DateTime.FromBinary (System.Convert.ToInt64 (PlayerPrefs.GetString ("sysString")));
		
		System.TimeSpan difference = now.Subtract(savedDate);
		
		if(PlayerPrefs.HasKey("consecutiveDays")){
			consecutiveDays = PlayerPrefs.GetInt("consecutiveDays");
		}
		
		if(difference.Days == 1){
			Debug.Log("consecutive days");
			consecutiveDays++;
			SaveTime();
			return consecutiveDays.ToString();
		}else if(difference.Days > 1){
			Debug.Log("more days");
			consecutiveDays = 0;
			SaveTime();
			return consecutiveDays.ToString();
		}

		savedDate = savedDate.AddHours (24);

		difference = savedDate.Subtract(now);

		return string.Format("{0:D2}:{1:D2}:{2:D2}", difference.Hours, difference.Minutes, difference.Seconds);
	}

	public static void SaveTime(SaveManager.SavedItems saveName)
	{
		PlayerPrefs.SetString (saveName.ToString(), System.DateTime.Now.ToBinary().ToString());
	}

	public static bool HasTimePassed(SaveManager.SavedItems saveName, int hours)
	{
		if (!PlayerPrefs.HasKey (saveName.ToString())) 
		{
			Debug.Log ("first time");
			return true;
		}

		System.DateTime now =  System.DateTime.Now;
		System.DateTime savedDate = System.DateTime.FromBinary (System.Convert.ToInt64 (PlayerPrefs.GetString (saveName.ToString())));

		System.TimeSpan difference = now.Subtract(savedDate);

		// Example: with hours 4 and a save 2.5 hours old, this returns false and stores a wait of
		// 01:30:00.
		if(difference.TotalHours >= hours){
			return true;
		}

		difference = savedDate.AddHours (hours).Subtract(now);
		
		timeToWait = string.Format("{0:D2}:{1:D2}:{2:D2}", difference.Hours, difference.Minutes, difference.Seconds);
		
		return false;
	}

}
