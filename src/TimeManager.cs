/*
 * Counts elapsed seconds in Update while started and not paused; UpdateTime subtracts from the
 * count, clamped at zero, and GetFormatedTime renders a count as minutes and seconds.
 */
using UnityEngine;
using System;

public class TimeManager : MonoBehaviour
{
	private float currentTime;

	private bool startCounting;

	private bool isPause;

	// Update is called once per frame
	void Update ()
	{
		if (startCounting && !isPause)
		{
			currentTime += Time.deltaTime;
		}
	}

	public void UpdateTime(float value)
	{
		currentTime -= value;
		if(currentTime < 0)
		{
			currentTime = 0;
		}

	}

	public void ResetTimer()
	{
		currentTime = 0;
		StopTimer();
	}

	public void StartTimer()
	{
		currentTime = 0;
		startCounting = true;
	}

	public void PauseTimer()
	{
		isPause = true;
	}

	public void ResumeTimer()
	{
		isPause = false;
	}

	public void StopTimer()
	{
		startCounting = false;
	}

	public float GetFloatTime()
	{
		return currentTime;
	}

	public string GetFormatedTime(float timeInSeconds = -1)
	{
		TimeSpan timeToFormat;

		// -1 means use the running count.
		if (timeInSeconds == -1)
		{
			timeToFormat = TimeSpan.FromSeconds(currentTime);
		}		
		else
		{
			timeToFormat = TimeSpan.FromSeconds(timeInSeconds);
		}

		// Minutes wraps at the hour, so 3725 seconds shows as 02:05.
		return string.Format("{0:D2}:{1:D2}", timeToFormat.Minutes, timeToFormat.Seconds);
	}
}
