/*
 * Provides static helpers that start and stop the handheld activity indicator and decide whether
 * the game is running on a mobile device. Inside the Unity editor, any active touch counts as
 * mobile, which covers input arriving through Unity Remote.
 */
using UnityEngine;

public class GeneralFunctions : MonoBehaviour {
	
	public static void StartLoadingIndicator() {
		Handheld.StartActivityIndicator();
	}
		
	public static void StopLoadingIndicator() {
		Handheld.StopActivityIndicator();
	}
		
		
	public static bool IsMobile() {
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android ||
		Application.platform == RuntimePlatform.WP8Player)	{
			return true;
		}
		// In the editor, touches only arrive from a connected remote device, so a non-zero touch
		// count is treated as mobile.
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
			if(Input.touchCount > 0) {
				Debug.Log("Using Unity Remote");
				return true;
			}
		}
		return false;
	}
	
	
}
