/*
 * Spawns, moves and recycles pooled pickups on the road. Start collects the children of bonusArray
 * into availableBonus in time, coin, health order, with a parallel Bonus array and the
 * CheckFreeLine of each spawn point. Each UpdateRoadBonuses call advances three distance counters,
 * activates a pickup in a random free lane when a counter passes its threshold, then moves the
 * active pickups. The collected and destroyed events hand pickups back to the pool, and
 * nrOfIdleBonuses counts idle pickups of all kinds together.
 */
using UnityEngine;
using System.Collections.Generic;
public class BonusManager : MonoBehaviour {
#region public variables
    public Transform bonusArray;
    public Transform[] spawnPosition;
    public Transform cashPosition;
    public Transform timePosition;
    public Transform healthPosition;
#endregion
#region private variables
    CheckFreeLine[] availablePositions;
    float distanceToNextTimeBonus, distanceToNextLifeBonus, distanceToNextCoinBonus;
    float currentDistanceTime, currentDistanceLife, currentDistanceCoin;
    Bonus[] activeComponents;
    List<GameObject> availableBonus = new List<GameObject>();
    int nrOfIdleBonuses;
#endregion

// Use this for initialization
    void Start() {
        distanceToNextTimeBonus = ProjectReferences.distanceToNextTimeBonus;
        distanceToNextLifeBonus = ProjectReferences.distanceToNextLifeBonus;
        distanceToNextCoinBonus = ProjectReferences.distanceToNextCoinBonus;
        // Counters start at a random point below their threshold, so the first pickup of each kind
        // comes after a random share of its interval.
        currentDistanceTime = Random.Range(0, distanceToNextTimeBonus);
        currentDistanceLife = Random.Range(0, distanceToNextLifeBonus);
        currentDistanceCoin = Random.Range(0, distanceToNextCoinBonus);
        // Three passes put time entries first, then coin, then health; GenerateBonus depends on
        // that order through its start indices 0, 2 and 4.
        for(int i=0; i<bonusArray.childCount; i++) {
            if(bonusArray.GetChild(i).name.Contains("Time")) {
                availableBonus.Add(bonusArray.GetChild(i).gameObject);
            }
        }
        for(int i=0; i<bonusArray.childCount; i++) {
            if(bonusArray.GetChild(i).name.Contains("Coin")) {
                availableBonus.Add(bonusArray.GetChild(i).gameObject);
            }
        }
        for(int i=0; i<bonusArray.childCount; i++) {
            if(bonusArray.GetChild(i).name.Contains("Health")) {
                availableBonus.Add(bonusArray.GetChild(i).gameObject);
            }
        }
        nrOfIdleBonuses = availableBonus.Count;
        activeComponents = new Bonus[nrOfIdleBonuses];
        availablePositions = new CheckFreeLine[spawnPosition.Length];
        for(int i=0; i<availablePositions.Length; i++) {
            availablePositions[i] = spawnPosition[i].GetComponent<CheckFreeLine>();
        }
    }
    
    /// <summary>
    /// Overrides the frequency of the time/coin/life bonuses appearance based on current level settings
    /// </summary>
    /// <param name="newTimeBonus">New time bonus.</param>
    /// <param name="newLifeBonus">New life bonus.</param>
    /// <param name="newCoinBonus">New coin bonus.</param>
    public void UpdateDistanceToNextBonus(float newTimeBonus, float newLifeBonus, float newCoinBonus) {
        // Only the thresholds change; the running counters keep their progress, so a counter
        // already past a lowered threshold spawns on the next update.
        distanceToNextTimeBonus = newTimeBonus;
        distanceToNextCoinBonus = newCoinBonus;
        distanceToNextLifeBonus = newLifeBonus;
    }
    
    void OnEnable() {
        GeneralEvents.onBonusCollected += BonusCollected;
        GeneralEvents.onBonusDestroyed += BonusDestroyed;
    }
    
    
    
    
    void OnDisable() {
        GeneralEvents.onBonusCollected -= BonusCollected;
        GeneralEvents.onBonusDestroyed -= BonusDestroyed;
    }
    
    
    /// <summary>
    /// Updates the collected bonus status
    /// </summary>
    /// <param name="bonus">Collected bonus</param>
    void BonusCollected(GameObject bonus, float bonusValue) {
        // Returns the pickup to the pool by raising the idle count and resetting it to the origin
        // with no rotation and unit scale; GenerateBonus moves it to a spawn point on reuse.
        nrOfIdleBonuses++;
        bonus.SetActive(false);
        bonus.transform.eulerAngles = Vector3.zero;
        bonus.transform.position = Vector3.zero;
        bonus.transform.localScale = Vector3.one;
    }
    
    /// <summary>
    /// Updates the destroyed bonus status
    /// </summary>
    /// <param name="bonus">Destroyed bonus</param>
    void BonusDestroyed(GameObject bonus) {
        nrOfIdleBonuses++;
        bonus.SetActive(false);
        bonus.transform.eulerAngles = Vector3.zero;
        bonus.transform.position = Vector3.zero;
        bonus.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Updates the road bonuses.
    /// </summary>
    /// <param name="speed">Speed.</param>
    public void UpdateRoadBonuses(float speed) {
        // Example: coin threshold 50, speed 2 per call and a counter starting at 10 give 10 + 2·21
        // = 52 > 50, so the coin spawn is tried on the 21st call.
        currentDistanceTime += speed;
        currentDistanceCoin += speed;
        currentDistanceLife += speed;
        if(currentDistanceTime > distanceToNextTimeBonus) {
            // The counter resets even when GenerateBonus spawns nothing, so that pickup is skipped
            // until the next full interval.
            currentDistanceTime = 0;
            // Start indices 0, 2 and 4 each cover two slots, so they line up with time, coin and
            // health only when the pool holds two pickups of each kind.
            GenerateBonus(0);
        }
        if(currentDistanceCoin > distanceToNextCoinBonus) {
            currentDistanceCoin = 0;
            GenerateBonus(2);
        }
        if(currentDistanceLife > distanceToNextLifeBonus) {
            currentDistanceLife = 0;
            GenerateBonus(4);
        }
        for(int i=0; i<availableBonus.Count; i++) {
            if(availableBonus[i].activeSelf) {
                if(activeComponents[i].notMovable == false) {
                    activeComponents[i].MoveBonus(speed);
                }
            }
        }
    }
    
    void GenerateBonus(int firstBonusIndex) {
        // The idle count covers every kind, so this can pass while both slots of the requested
        // kind are active; the lane is then still marked used and nothing spawns.
        if(nrOfIdleBonuses > 0) {
            int index = Random.Range(0, spawnPosition.Length);
            if(availablePositions[index].available && !availablePositions[index].alreadyUsedThisFrame) {
                availablePositions[index].alreadyUsedThisFrame = true;
                int randNr = 0;
                // Scans only the two slots from firstBonusIndex and takes the first inactive one,
                // since randNr starts at zero.
                for(int i=firstBonusIndex; i<availableBonus.Count && i<firstBonusIndex+2; i++) {
                    if(availableBonus[i].activeSelf == false) {
                        if(randNr == 0) {
                            GameObject newBonus = availableBonus[i];
                            newBonus.SetActive(true);
                            // Each activation adds a new Bonus component and aims it at the target
                            // matching the pickup's name: coin to cashPosition, health to
                            // healthPosition, anything else to timePosition.
                            if(availableBonus[i].name.Contains("Coin")) {
                                activeComponents[i] = newBonus.AddComponent<Bonus>();
                                activeComponents[i].MakeReferences(cashPosition.position);
                            }
                            else if(availableBonus[i].name.Contains("Health")) {
                                activeComponents[i] = newBonus.AddComponent<Bonus>();
                                activeComponents[i].MakeReferences(healthPosition.position);
                            }
                            else {
                                activeComponents[i] = newBonus.AddComponent<Bonus>();
                                activeComponents[i].MakeReferences(timePosition.position);
                            }
                            newBonus.transform.position = spawnPosition[index].position;
                            nrOfIdleBonuses--;
                            break;
                        }
                        else {
                            randNr--;
                        }
                    }
                }
            }
        }
    }
}
