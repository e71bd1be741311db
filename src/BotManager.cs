/*
 * Spawns pooled bots and moves them. Start puts every child of botsArray in availableBots, with a
 * parallel Bot array and the CheckFreeLine of each spawn point. UpdateBots adds the speed to a
 * distance counter and spawns a bot in a random free lane once the counter passes
 * distanceToNextBot and the previous bot has moved far enough; it then moves every active bot. The
 * enemy-destroyed event returns a bot to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotManager : MonoBehaviour {
#region public variables
    public float distanceToNextBot;
    public Transform botsArray;
    public Transform[] spawnPosition;
#endregion
#region private variables
    CheckFreeLine[] availablePositions;
    float currentDistance;
    Bot[] activeComponents;
    int nrOfIdleBots;
    Transform lastBot;
    List<GameObject> availableBots = new List<GameObject>();
#endregion

    void OnEnable() {
        GeneralEvents.onEnemyDestroyed += BotIsDead;
    }
    
    void OnDisable() {
        GeneralEvents.onEnemyDestroyed -= BotIsDead;
    }
    
// Use this for initialization
    void Start () {
        // Overwrites any value set on the public field in the Inspector.
        distanceToNextBot = ProjectReferences.distanceToNextBot;
        for(int i=0; i<botsArray.childCount; i++) {
            availableBots.Add(botsArray.GetChild(i).gameObject);
        }
        nrOfIdleBots = availableBots.Count;
        activeComponents = new Bot[nrOfIdleBots];
        availablePositions = new CheckFreeLine[spawnPosition.Length];
        for(int i=0; i<availablePositions.Length; i++) {
            availablePositions[i] = spawnPosition[i].GetComponent<CheckFreeLine>();
        }
    }
    
    /// <summary>
    /// Overrides the distance between bots
    /// </summary>
    /// <param name="newDistance">New distance.</param>
    public void UpdateDistanceToNextBot(float newDistance) {
        distanceToNextBot = newDistance;
    }

    void BotIsDead(GameObject bot) {
        // Bots are matched by name, so pool children need distinct names for lastBot to clear
        // correctly.
        if(lastBot != null && lastBot.name == bot.name) {
            lastBot = null;
        }
        nrOfIdleBots++;
        bot.SetActive(false);
        bot.transform.eulerAngles = new Vector3(0,0,0);
    }

    /// <summary>
    /// Updates each bots
    /// </summary>
    /// <param name="speed">Speed.</param>
    public void UpdateBots(float speed) {
        currentDistance += speed;
        if(currentDistance > distanceToNextBot) {
            if(lastBot) {
                // Checks spacing against the z of spawn point 0. With distanceToNextBot 40 and a
                // spawn z of 80, the last bot must be below z 60. The counter resets only on a
                // successful spawn, so failed attempts retry on each call.
                if(lastBot.position.z - spawnPosition[0].position.z < -distanceToNextBot/2) {
                    GenerateBot();
                }
            }
            else {
                GenerateBot();
            }
        }
        for(int i=0; i<availableBots.Count; i++) {
            if(availableBots[i].activeSelf) {
                activeComponents[i].MoveBot(speed);
            }
        }
    }
    
    /// <summary>
    /// Spawns a new bot randomly
    /// </summary>
    void GenerateBot() {
        if(nrOfIdleBots > 0) {
            // Random rank among idle bots, which the loop counts down over inactive entries.
            // Example: inactive bots at 1, 3 and 6 with rank 2 give index 6.
            int randomBotNumber = Random.Range(0, nrOfIdleBots);
            int index = Random.Range(0, spawnPosition.Length);
            if(availablePositions[index].available && !availablePositions[index].alreadyUsedThisFrame) {
                availablePositions[index].alreadyUsedThisFrame = true;
                for(int i = 0; i<availableBots.Count; i++) {
                    if(availableBots[i].activeSelf == false) {
                        if(randomBotNumber == 0) {
                            GameObject newBot = availableBots[i];
                            newBot.SetActive(true);
                            activeComponents[i] = newBot.AddComponent<Bot>();
                            // Passes the lane index and the x of the first four spawn points, so
                            // at least four are needed and the spawn index doubles as the bot's
                            // lane.
                            activeComponents[i].MakeReferences(index, spawnPosition[0].position.x, spawnPosition[1].position.x, spawnPosition[2].position.x, spawnPosition[3].position.x);
                            newBot.transform.position = spawnPosition[index].position;
                            nrOfIdleBots--;
                            currentDistance = 0;
                            lastBot = newBot.transform;
                            break;
                        }else {
                            randomBotNumber--;
                        }
                    }
                }
            }
        }
    }
}
