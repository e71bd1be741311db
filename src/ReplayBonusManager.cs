using UnityEngine;

public class ReplayBonusManager {

	static string timeToWait;
	static int consecutiveDays = 0;

	public static void  SaveTime()
	{
		PlayerPrefs.SetString ("sysString", System.DateTime.Now.ToBinary().ToString());
		PlayerPrefs.SetInt("consecutiveDays", consecutiveDays);
	}

	public static string GetTimeDifference()
	{
		if ( ! PlayerPrefs.HasKey ("sysString"))
		{
			SaveTime ();
			Debug.Log ("first time");
			return consecutiveDays.ToString();
		}

		System.DateTime oldDate =  System.DateTime.Now;
		long temp = System.Convert.ToInt64 (PlayerPrefs.GetString ("sysString"));
		System.DateTime newDate = System.DateTime.FromBinary (temp);
		
		System.TimeSpan difference = oldDate.Subtract(newDate);
		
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

		newDate = newDate.AddHours (24);

		difference = newDate.Subtract(oldDate);

		string timeToWait = string.Format("{0:D2}:{1:D2}:{2:D2}", difference.Hours, difference.Minutes, difference.Seconds);
		
		return timeToWait;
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

		System.DateTime oldDate =  System.DateTime.Now;
		long temp = System.Convert.ToInt64 (PlayerPrefs.GetString (saveName.ToString()));
		System.DateTime newDate = System.DateTime.FromBinary (temp);

		System.TimeSpan difference = oldDate.Subtract(newDate);

		if(difference.TotalHours >= hours){
			return true;
		}

		difference = newDate.AddHours (hours).Subtract(oldDate);
		
		timeToWait = string.Format("{0:D2}:{1:D2}:{2:D2}", difference.Hours, difference.Minutes, difference.Seconds);
		
		return false;
	}

}
