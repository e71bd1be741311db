/*
 * Acts as a static event hub, so gameplay objects can report enemy, road, obstacle, bonus, coin,
 * ad and load-completion events without holding references to one another. Each raiser method
 * checks for subscribers first, so raising an event that nobody listens to does nothing. Because
 * the events are static, subscribers stay attached until they unsubscribe.
 */
using UnityEngine;

public class GeneralEvents : MonoBehaviour {

	public delegate void EnemyDestroyed(GameObject bot);
	public static event EnemyDestroyed onEnemyDestroyed;
	
	public delegate void RoadDestroyed(GameObject road, float speed);
	public static event RoadDestroyed onRoadDestroyed;
	
	public delegate void RoadObstacleDestroyed(GameObject obstacle);
	public static event RoadObstacleDestroyed onRoadObstacleDestroyed;
	
	public delegate void RoadObstacleHit(GameObject obstacle);
	public static event RoadObstacleHit onRoadObstacleHit;
	
	public delegate void BonusCollected(GameObject bonus, float bonusValue);
	public static event BonusCollected onBonusCollected;

	public delegate void BonusDestroyed(GameObject bonus);
	public static event BonusDestroyed onBonusDestroyed;
	
	public static void DestroyEnemy(GameObject bot) {
		// The null check is required because invoking an event with no subscribers would throw a
		// `NullReferenceException`.
		if(onEnemyDestroyed != null) {
			onEnemyDestroyed(bot);
		}
	}
	
	public static void DestroyRoad(GameObject road, float speed) {
		if(onRoadDestroyed != null) {
			onRoadDestroyed(road, speed);
		}
	}
	
	public static void DestroyRoadObstacle(GameObject obstacle) {
		if(onRoadObstacleDestroyed != null) {
			onRoadObstacleDestroyed(obstacle);
		}
	}
	
	public static void HitRoadObstacle(GameObject obstacle) {
		if(onRoadObstacleHit != null) {
			onRoadObstacleHit(obstacle);
		}
	}
	
	public static void BonusPicked(GameObject bonus, float bonusValue) {
		if(onBonusCollected != null) {
			onBonusCollected(bonus, bonusValue);
		}
	}
	
	public static void BonusDestroy(GameObject bonus) {
		if(onBonusDestroyed != null) {
			onBonusDestroyed(bonus);
		}
	}
	
	public delegate void AllDone();
	public static event AllDone onAllDone;
	
	public static void AllIsDone() {
		if(onAllDone != null) {
			onAllDone();
		}
	}
	
	public delegate void FullScreenAddClosed();
	public static event FullScreenAddClosed onFullScreenAddClosed;
	
	public static void FullScreenAddClose() {
		if(onFullScreenAddClosed != null) {
			onFullScreenAddClosed();
		}
	}
	
	public delegate void CoinsUpdate();
	public static event CoinsUpdate onCoinsUpdate;
	
	public static void CoinsUpdated() {
		if(onCoinsUpdate != null) {
			onCoinsUpdate();
		}
	}
}
