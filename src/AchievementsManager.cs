/*
 * Achievement counters that CarController counts up, and the awards it calls when a counter
 * reaches a threshold. Each award is saved once under its own name.
 */
using UnityEngine;

public class AchievementsManager {

	public static int carsKilled;
	public static int consecutiveCarsKilled;
	public static int consecutiveCarsDodged;
	public static int obstaclesHit;
	public static int nrOfroadSideChanges;

	public static void Kill100Cars() {
		Award("Kill100Cars");
	}

	public static void Kill300Cars() {
		Award("Kill300Cars");
	}

	public static void Kill500Cars() {
		Award("Kill500Cars");
	}

	public static void Kill10ConsecutiveCars() {
		Award("Kill10ConsecutiveCars");
	}

	public static void Kill30ConsecutiveCars() {
		Award("Kill30ConsecutiveCars");
	}

	public static void Kill50ConsecutiveCars() {
		Award("Kill50ConsecutiveCars");
	}

	public static void Hit10Obstacles() {
		Award("Hit10Obstacles");
	}

	public static void RoadSideChange100() {
		Award("RoadSideChange100");
	}

	public static void RoadSideChange500() {
		Award("RoadSideChange500");
	}

	public static void RoadSideChange1000() {
		Award("RoadSideChange1000");
	}

	static void Award(string achievementName) {
		if(PlayerPrefs.HasKey(achievementName)) {
			Debug.Log("Achievement already recorded: " + achievementName);
			return;
		}
		Debug.Log("Achievement: " + achievementName);
		SaveManager.Save(achievementName, 1);
	}
}
