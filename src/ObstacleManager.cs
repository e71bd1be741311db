/*
 * Pools obstacle objects and spawns them on the road as distance builds up. Start collects every
 * child of obstacleArray into the pool and caches a CheckFreeLine for each spawn point, so it must
 * run before UpdateRoadObstacles. Each update adds speed to a distance counter; when it passes the
 * threshold one idle obstacle is placed at a random free lane, and every active obstacle is then
 * moved by its RoadObstacle component. The onRoadObstacleDestroyed event returns an obstacle to
 * the pool. availableObstacles and activeComponents share indices: the component for pooled object
 * i is stored at slot i.
 */
using System.Collections;using System.Collections.Generic;
using UnityEngine;

public class ObstacleManager : MonoBehaviour
{
    public Transform obstacleArray;
    public Transform[] spawnPosition;

    /// <summary>
    /// Starts from ProjectReferences.distanceToNextObstacle in Start and can later be replaced
    /// through UpdateDistanceToNextObstacle.
    /// </summary>
    float distanceToNextObstacle;

    float currentDistance;

    List<GameObject> availableObstacles =  new List<GameObject>();
    RoadObstacle[] activeComponents;

    /// <summary>
    /// Number of inactive pooled obstacles. It is the upper bound for the random pick in
    /// GenerateObstacle, so it must track the real count of inactive objects.
    /// </summary>
    int nrOfIdleObstacle;


    CheckFreeLine[] availablePositions;

	void Start () 
    {
        distanceToNextObstacle = ProjectReferences.distanceToNextObstacle;
        for (int counter = 0; counter < obstacleArray.childCount; counter++)
        {
            availableObstacles.Add(obstacleArray.GetChild(counter).gameObject);
        }

        nrOfIdleObstacle = availableObstacles.Count;

        activeComponents = new RoadObstacle[nrOfIdleObstacle];
        availablePositions = new CheckFreeLine[spawnPosition.Length];
        for (int counter = 0; counter < availablePositions.Length; counter++)
        {
            availablePositions[counter] = spawnPosition[counter].GetComponent<CheckFreeLine>();
        }
	}

   public void UpdateDistanceToNextObstacle(float newDistance)
    {
        distanceToNextObstacle = newDistance;
    }

    void OnEnable()
    {
        GeneralEvents.onRoadObstacleDestroyed += ObstacleDestroyed;
    }

    void OnDisable()
    {
        GeneralEvents.onRoadObstacleDestroyed -= ObstacleDestroyed;
    }

    /// <summary>
    /// Deactivates the obstacle, counts it as idle again, and zeroes its rotation and position so
    /// the next spawn starts from a neutral transform. GenerateObstacle then sets the position
    /// again.
    /// </summary>
    void ObstacleDestroyed(GameObject obstacle)
    {
        nrOfIdleObstacle++;
        obstacle.SetActive(false);
        obstacle.transform.eulerAngles = Vector3.zero;
        obstacle.transform.position = Vector3.zero;
    }

    /// <summary>
    /// Distance accumulates the per-call speed. Example: with threshold 10 and speed 3 the counter
    /// reads 3, 6, 9, 12, so the fourth call spawns and resets it to 0, dropping the extra 2. A
    /// spawn attempt that finds its lane busy still consumes the full distance.
    /// </summary>
    public void UpdateRoadObstacles(float speed)
    {

        currentDistance += speed;
        if (currentDistance > distanceToNextObstacle)
        {
            
            currentDistance = 0;
            GenerateObstacle();
        }

        for (int counter = 0; counter < availableObstacles.Count; counter++)
        {
            if (availableObstacles[counter].activeSelf)
            {

                // Uses the component stored under the same index when the obstacle was spawned.
                activeComponents[counter].MoveObstacle(speed);
            }
        }
    }

    /// <summary>
    /// Random.Range with ints excludes its upper bound, so randomOBstacleNumber is in
    /// 0..nrOfIdleObstacle-1. The loop counts it down once for each inactive object and takes the
    /// object on which it reaches zero, which is the n-th idle one. Example: three idle objects and
    /// a roll of 1 skip the first idle object and take the second. If the chosen lane is not
    /// available or was already used this frame, nothing spawns.
    /// </summary>
    void GenerateObstacle()
    {
        
        if(nrOfIdleObstacle > 0)
        {
            
            int randomOBstacleNumber = Random.Range(0, nrOfIdleObstacle);
            int randomPositionNumber = Random.Range(0, spawnPosition.Length);

            if (availablePositions[randomPositionNumber].available && !availablePositions[randomPositionNumber].alreadyUsedThisFrame)
            {
                // Marks the lane before placing anything so that a second spawn in the same frame
                // cannot pick it.
                availablePositions[randomPositionNumber].alreadyUsedThisFrame = true;
                for (int counter = 0; counter < availableObstacles.Count; counter++)
                {
                    if (!availableObstacles[counter].activeSelf)
                    {
                        if (randomOBstacleNumber == 0)
                        {
                            GameObject newObstacle = availableObstacles[counter];
                            newObstacle.SetActive(true);
                            // A fresh RoadObstacle is added at every spawn and stored at this
                            // object's index. MakeReferences runs before the first MoveObstacle
                            // call.
                            activeComponents[counter] = newObstacle.AddComponent<RoadObstacle>();
                            activeComponents[counter].MakeReferences();
                            newObstacle.transform.position = spawnPosition[randomPositionNumber].position;
                            nrOfIdleObstacle--;
                            break;
                        }
                        else
                        {
                            randomOBstacleNumber--;
                        }
                    }
                }
            }


        }
    }
}
