// Replaces the ad service (AdvertisementManager and AdsSettings) that GameManager and
// GameOverManager call. It is not rebuilt: this plain stand-in, written from those callers, shows
// no ads. A full-screen ad "closes" on a later frame, raising onFullScreenAddClosed (GameManager
// subscribes right after asking for it); interstitials are only noted on the log. The first
// instance keeps itself across level loads; a later one removes its own object.
using System;
using System.Collections;
using UnityEngine;

public static class AdsSettings
{
	public static string bannerPreloader = "bannerPreloader";
}

public class AdvertisementManager : MonoBehaviour
{
	public static event Action onFullScreenAddClosed;
	public static bool wifiActive = true;

	static AdvertisementManager kept;

	void Awake()
	{
		if (kept != null && kept != this)
		{
			DestroyImmediate(gameObject);
			return;
		}
		kept = this;
		DontDestroyOnLoad(gameObject);
	}

	public void ShowFullScreenAdd(string addName, int timeout)
	{
		Debug.Log("Full screen ad asked for: " + addName + " (no ad shown)");
		StartCoroutine(CloseFullScreenAdd());
	}

	IEnumerator CloseFullScreenAdd()
	{
		yield return null;
		Action closed = onFullScreenAddClosed;
		if (closed != null) closed();
	}

	public void LoadInterstitialAdd()
	{
		Debug.Log("Interstitial ad load asked for (no ad loaded)");
	}

	public void ShowInterstitialAdd()
	{
		Debug.Log("Interstitial ad show asked for (no ad shown)");
	}
}
