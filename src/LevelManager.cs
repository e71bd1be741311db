/*
 * Drives one run of the driving game each frame from LateUpdate, once StartLevel has been called
 * after the component is enabled. The current speed is turned into a per-frame distance and passed
 * to the road, obstacle, bot and bonus managers. The same speed sets the camera's height and tilt
 * and the engine sound. The run ends when the timer passes ProjectReferences.maxTime: gameOver is
 * set, the car slows to zero, and then GameManager.GameOver is called. Outside the tutorial, each
 * completed levelDistance raises the level and retunes the spawn distances; while the tutorial is
 * on, static flags pick which fixed setup is applied.
 */
using UnityEngine;
using Types;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Speed in distance units per second; it rises by ProjectReferences.acceleration each second
    /// and is capped at maxLevelSpeed.
    /// </summary>
    private float levelSpeed = 0f;
    private float maxLevelSpeed;
    private bool pauseLevel = false;

    /// <summary>
    /// Camera height range, taken from the initial camera height in StartLevel; speed is mapped
    /// linearly onto it in UpdateCamera.
    /// </summary>
    private float minCameraPoz;
    private float maxCameraPoz;

    /// <summary>
    /// Tutorial state is public and static, so other code moves the tutorial between steps;
    /// GenerateLevel only reads these flags, apart from clearing tutorialDone.
    /// </summary>
    public static bool showTutorial;
    public static bool showTutorial1;
    public static bool showTutorial2;
    public static bool showTutorial3;
    public static bool tutorialDone;

    public static int nrOfCars = 0;
    public static int nrOfObstacles = 0;
    public static int nrOfBonuses = 0;


    private float minCameraRot;
    private float maxCameraRot;

    private float averageFPS;

	/// <summary>
	/// Distance covered this frame (levelSpeed × deltaTime), shared by ThingsToUpdate with the
	/// managers and the engine sound.
	/// </summary>
	private float realLevelSpeed;

    /// <summary>
    /// Turns on every gameplay component, but leaves the level paused until StartLevel runs.
    /// </summary>
    private void OnEnable()
    {
        ProjectReferences.InGameInterfaceRef.enabled = true;
        ProjectReferences.CarControllerRef.enabled = true;
        ProjectReferences.RoadManagerRef.enabled = true;
        ProjectReferences.BotManagerRef.enabled = true;
        ProjectReferences.ObstacleManagerRef.enabled = true;
        ProjectReferences.BonusManagerRef.enabled = true;
        ProjectReferences.ExplosionManagerRef.enabled = true;
        ProjectReferences.TimeManagerRef.enabled = true;

        KeyEvents.onKeyHold += KeyHoldEventHandler;
        GeneralEvents.onRoadObstacleHit += ObstacleHit;

        pauseLevel = true;
    }
    /// <summary>
    /// The event handlers are removed here so a disabled LevelManager no longer reacts to key or
    /// obstacle events.
    /// </summary>
    private void OnDisable()
    {
        ProjectReferences.SoundManagerRef.FadeOutEngine();
        ProjectReferences.InGameInterfaceRef.enabled = false;
        ProjectReferences.CarControllerRef.enabled = false;
        ProjectReferences.RoadManagerRef.enabled = false;
        ProjectReferences.BotManagerRef.enabled = false;
        ProjectReferences.ObstacleManagerRef.enabled = false;
        ProjectReferences.BonusManagerRef.enabled = false;
        ProjectReferences.ExplosionManagerRef.enabled = false;
        ProjectReferences.TimeManagerRef.enabled = false;

        KeyEvents.onKeyHold -= KeyHoldEventHandler;
        GeneralEvents.onRoadObstacleHit -= ObstacleHit;
    }

    /// <summary>
    /// Resets speed and FPS averaging, places the camera at the slow end of its range, resets car,
    /// timer, coins and life, then loads whether the tutorial should run.
    /// </summary>
    public void StartLevel()
    {
        averageFPS = 0f;
        pauseLevel = false;
        levelSpeed = 0f;
        // Example: with an initial camera height of 10, the camera moves between 5 at rest and 11
        // at full speed.
        minCameraPoz = ProjectReferences.initialCameraPoz.y - 5f;
        maxCameraPoz = ProjectReferences.initialCameraPoz.y + 1f;

        ProjectReferences.mainCameraRef.transform.position = new Vector3(ProjectReferences.initialCameraPoz.x, minCameraPoz, ProjectReferences.initialCameraPoz.z);

        minCameraRot = ProjectReferences.initialCameraRot.x;
        maxCameraRot = ProjectReferences.initialCameraRot.x + 5f;

        ProjectReferences.mainCameraRef.transform.localEulerAngles = new Vector3(minCameraRot, ProjectReferences.initialCameraRot.y, ProjectReferences.initialCameraRot.z);

        maxLevelSpeed = ProjectReferences.maxLevelSpeed;

        ProjectReferences.CarControllerRef.ResetCarPosition();

        ProjectReferences.TimeManagerRef.StartTimer();
        ProjectReferences.InGameInterfaceRef.UpdateCoins(0);
        ProjectReferences.CarControllerRef.UpdateCarLife();

        ProjectReferences.SoundManagerRef.AddEngineSound("Car_engine", true);

        SaveManager.Load(SaveManager.SavedItems.showTutorial, out showTutorial, true);
        // Step 1 is always armed, but GenerateLevel only reads it when showTutorial is true.
        showTutorial1 = true;
        if (showTutorial)
        {
            Debug.Log("dc????");
            ProjectReferences.InGameInterfaceRef.ShowTutorial(TextManager.GetText(TextIds.tutorialMessage1_id));
        }
    }

    public void setMaxLevelSpeed(float speed)
    {
        maxLevelSpeed = speed;
    }

    /// <summary>
    /// GenerateLevel runs even while paused, so tutorial setups and level-ups are applied whenever
    /// their conditions hold, not only while driving.
    /// </summary>
    private void LateUpdate()
    {
        GenerateLevel();

        if (!pauseLevel)
        {
            if (!ProjectReferences.gameOver)
            {
                // A running average in which the newest sample always counts for half.
                averageFPS = (averageFPS + HUDFPS.FPS)/2f;

                levelSpeed += ProjectReferences.acceleration * Time.deltaTime;
                if (levelSpeed > maxLevelSpeed)
                {
                    levelSpeed = maxLevelSpeed;
                }
            }
            else
            {
                // After game over the car slows at the same rate it sped up; GameOverSettings is
                // called on any frame that ends with speed at or below zero.
                levelSpeed -= ProjectReferences.acceleration * Time.deltaTime;
                if (levelSpeed <= 0)
                {
                    GameOverSettings();
                }
            }
            // Both speeding up and slowing down feed the managers, so the road keeps moving while
            // the car slows after game over.
            ThingsToUpdate();
            UpdateInterface();

            UpdateCamera();
        }
    }

    public void GameOverSettings()
    {
        ProjectReferences.GameManagerRef.GameOver();
    }

    /// <summary>
    /// Both position and tilt are first mapped linearly from speed, then eased toward that target
    /// at a rate of 4 × deltaTime, so the camera trails changes in speed.
    /// </summary>
    private void UpdateCamera()
    {
        float cameraTarget;

        //camera Pozition
        cameraTarget = minCameraPoz + levelSpeed * (maxCameraPoz - minCameraPoz) / maxLevelSpeed;

        cameraTarget = Mathf.Lerp(ProjectReferences.mainCameraRef.transform.position.y, cameraTarget, 4f * Time.deltaTime);

        ProjectReferences.mainCameraRef.transform.position = new Vector3(ProjectReferences.initialCameraPoz.x, cameraTarget, ProjectReferences.initialCameraPoz.z);

        //camera Rotation
        cameraTarget = minCameraRot + levelSpeed * (maxCameraRot - minCameraRot) / maxLevelSpeed;

        cameraTarget = Mathf.Lerp(ProjectReferences.mainCameraRef.transform.localEulerAngles.x, cameraTarget, 4f * Time.deltaTime);

        ProjectReferences.mainCameraRef.transform.localEulerAngles = new Vector3(cameraTarget, ProjectReferences.initialCameraRot.y, ProjectReferences.initialCameraRot.z);
    }

    /// <summary>
    /// The handler removes itself, so each PauseGame call leads to at most one resume; when close
    /// is false the game stays paused and nothing is listening any more.
    /// </summary>
    private void PopupDestroyed(GameObject currentPopup, bool close)
    {
        LoadingEvents.onPopupDestroyedDone -= PopupDestroyed;
        if (close)
        {
            ScriptsManager.EnableInput(ProjectReferences.guiCameraRef);
            ProjectReferences.popupCameraRef.SetActive(false);
            ResumeGame();
        }
    }

    /// <summary>
    /// Subscribing here ties the resume to the popup closing: ResumeGame runs through
    /// PopupDestroyed.
    /// </summary>
    public void PauseGame()
    {
        pauseLevel = true;
        ProjectReferences.isPause = pauseLevel;
        LoadingEvents.onPopupDestroyedDone += PopupDestroyed;

        ProjectReferences.TimeManagerRef.PauseTimer();
    }

    public void ResumeGame()
    {
        pauseLevel = false;
        ProjectReferences.isPause = pauseLevel;
        ProjectReferences.TimeManagerRef.ResumeTimer();
    }

    private void KeyHoldEventHandler(KeyCode keyName)
    {
    }

    private void ThingsToUpdate()
    {
        // The managers get the raw per-frame distance, before the clamp below.
        realLevelSpeed = levelSpeed * Time.deltaTime;

		ProjectReferences.distance += realLevelSpeed;

        ProjectReferences.RoadManagerRef.UpdateRoad(realLevelSpeed);

        ProjectReferences.ObstacleManagerRef.UpdateRoadObstacles(realLevelSpeed);
        ProjectReferences.BotManagerRef.UpdateBots(realLevelSpeed);
        ProjectReferences.BonusManagerRef.UpdateRoadBonuses(realLevelSpeed);

        // This clamp affects only the engine sound settings below.
        if (realLevelSpeed > 1f)
        {
            realLevelSpeed = 1f;
        }
        try
        {
            if (ProjectReferences.SoundManagerRef.engineAudioSource)
            {
                if (!ProjectReferences.SoundManagerRef.engineAudioSource.clip)
                {
                    ProjectReferences.SoundManagerRef.engineAudioSource.clip = (AudioClip)ProjectReferences.SoundManagerRef.LoadSoundByName("EngineLoop", "Sounds");
                }

                // With realLevelSpeed between 0 and 1, volume runs from 0.5 to 1.0 × fxVolume and
                // pitch from 0.9 to 1.3; Abs keeps a negative step at game over from lowering
                // them.
                ProjectReferences.SoundManagerRef.engineAudioSource.volume = (0.5f + Mathf.Abs(0.5f * realLevelSpeed)) * SoundManager.fxVolume;
                ProjectReferences.SoundManagerRef.engineAudioSource.pitch = 0.9f + Mathf.Abs(0.4f * realLevelSpeed);
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// The car only loses its speed here and builds it up again from zero on the next frames;
    /// gameOver is left unchanged.
    /// </summary>
    public void ObstacleHit(GameObject obstacle)
    {
        levelSpeed = 0f;
    }

    /// <summary>
    /// gameOver is driven only by the timer: it is set true once elapsed time passes maxTime and
    /// reset to false on every frame before that.
    /// </summary>
    private void UpdateInterface()
    {
        float t = ProjectReferences.TimeManagerRef.GetFloatTime();

        if (t > ProjectReferences.maxTime)
        {
            ProjectReferences.gameOver = true;
        }
        else
        {
            // Example: maxTime 60 and t 15 give a bar fraction of 0.75 and the text "45"; the int
            // cast truncates, so 44.9 seconds left shows "44".
            ProjectReferences.InGameInterfaceRef.SetTime((ProjectReferences.maxTime - t) / ProjectReferences.maxTime );
            ProjectReferences.InGameInterfaceRef.timeText.text = ((int)(ProjectReferences.maxTime - t)).ToString();
            ProjectReferences.gameOver = false;
        }
    }

    /// <summary>
    /// In tutorial mode, each step block that is flagged runs on every frame, so its values,
    /// including distance 0, are written again each frame.
    /// </summary>
    private void GenerateLevel()
    {
        if (showTutorial)
        {
            if (showTutorial1)
            {
                //TUTORIAL DIN PRIMUL NIVEL
                ProjectReferences.maxTime = 1000;
                ProjectReferences.maxLife = 1000;
                ProjectReferences.distance = 0f;
                ProjectReferences.currentLevel = 0;
                ProjectReferences.levelCoins = 0;
                ProjectReferences.maxLevelSpeed = 40;
                // Only the bot distance is short in this step; the obstacle and bonus distances
                // are set far beyond the levelDistance of 1000.
                ProjectReferences.distanceToNextBot = 50f;
                ProjectReferences.distanceToNextObstacle = 9999970f;
                ProjectReferences.distanceToNextTimeBonus = 9999212f;
                ProjectReferences.distanceToNextCoinBonus = 9999280f;
                ProjectReferences.distanceToNextLifeBonus = 9999512f;
                ProjectReferences.levelDistance = 1000;
                setMaxLevelSpeed(ProjectReferences.maxLevelSpeed);
                ProjectReferences.BotManagerRef.UpdateDistanceToNextBot(ProjectReferences.distanceToNextBot);
                ProjectReferences.ObstacleManagerRef.UpdateDistanceToNextObstacle(ProjectReferences.distanceToNextObstacle);
                ProjectReferences.BonusManagerRef.UpdateDistanceToNextBonus(ProjectReferences.distanceToNextTimeBonus, ProjectReferences.distanceToNextLifeBonus, ProjectReferences.distanceToNextCoinBonus);
            }
            if (showTutorial2)
            {
                //TUTORIAL DIN AL DOILEA NIVEL
                ProjectReferences.maxTime = 1000;
                ProjectReferences.maxLife = 1000;
                ProjectReferences.distance = 0f;
                ProjectReferences.currentLevel = 0;
                ProjectReferences.levelCoins = 0;
                ProjectReferences.maxLevelSpeed = 40;
                ProjectReferences.distanceToNextBot = 999950f;
                ProjectReferences.distanceToNextObstacle = 50f;
                ProjectReferences.distanceToNextTimeBonus = 9999212f;
                ProjectReferences.distanceToNextCoinBonus = 9999280f;
                ProjectReferences.distanceToNextLifeBonus = 9999512f;
                ProjectReferences.levelDistance = 1000;
                setMaxLevelSpeed(ProjectReferences.maxLevelSpeed);
                ProjectReferences.BotManagerRef.UpdateDistanceToNextBot(ProjectReferences.distanceToNextBot);
                ProjectReferences.ObstacleManagerRef.UpdateDistanceToNextObstacle(ProjectReferences.distanceToNextObstacle);
                ProjectReferences.BonusManagerRef.UpdateDistanceToNextBonus(ProjectReferences.distanceToNextTimeBonus, ProjectReferences.distanceToNextLifeBonus, ProjectReferences.distanceToNextCoinBonus);

            }

            if (showTutorial3)
            {
                //TUTORIAL DIN AL TREILEA NIVEL
                ProjectReferences.maxTime = 1000;
                ProjectReferences.maxLife = 1000;
                ProjectReferences.distance = 0f;
                ProjectReferences.currentLevel = 0;
                ProjectReferences.levelCoins = 0;
                ProjectReferences.maxLevelSpeed = 40;
                ProjectReferences.distanceToNextBot = 999950f;
                ProjectReferences.distanceToNextObstacle = 999950f;
                ProjectReferences.distanceToNextTimeBonus = 50f;
                ProjectReferences.distanceToNextCoinBonus = 60f;
                ProjectReferences.distanceToNextLifeBonus = 70f;
                ProjectReferences.levelDistance = 1000;
                setMaxLevelSpeed(ProjectReferences.maxLevelSpeed);
                ProjectReferences.BotManagerRef.UpdateDistanceToNextBot(ProjectReferences.distanceToNextBot);
                ProjectReferences.ObstacleManagerRef.UpdateDistanceToNextObstacle(ProjectReferences.distanceToNextObstacle);
                ProjectReferences.BonusManagerRef.UpdateDistanceToNextBonus(ProjectReferences.distanceToNextTimeBonus, ProjectReferences.distanceToNextLifeBonus, ProjectReferences.distanceToNextCoinBonus);
            }
            // tutorialDone is cleared at once, so the reload from the local save runs on one frame
            // only; showTutorial stays true until EndOfTutorial runs 3 seconds later.
            if (LevelManager.tutorialDone)
            {
                LevelManager.tutorialDone = false;
                ProjectReferences.TimeManagerRef.ResetTimer();
                ProjectReferences.Reset();
                ProjectReferences.LoadLocalSave();
                setMaxLevelSpeed(ProjectReferences.maxLevelSpeed);
                ProjectReferences.BotManagerRef.UpdateDistanceToNextBot(ProjectReferences.distanceToNextBot);
                ProjectReferences.ObstacleManagerRef.UpdateDistanceToNextObstacle(ProjectReferences.distanceToNextObstacle);
                ProjectReferences.BonusManagerRef.UpdateDistanceToNextBonus(ProjectReferences.distanceToNextTimeBonus, ProjectReferences.distanceToNextLifeBonus, ProjectReferences.distanceToNextCoinBonus);
                Invoke("EndOfTutorial", 3.0f);
            }
        }
        else
        {
            if (ProjectReferences.distance > ProjectReferences.levelDistance)
            {
                // The overshoot carries into the next level: 1005 with levelDistance 1000 becomes 5.
                ProjectReferences.distance = ProjectReferences.distance - ProjectReferences.levelDistance;
                ProjectReferences.currentLevel++;

                // Each level adds 2 to top speed and bot spacing, takes 2 from obstacle spacing,
                // and adds 5 to each bonus spacing; the managers then get the new values.
                ProjectReferences.maxLevelSpeed += 2;
                ProjectReferences.distanceToNextBot += 2;
                ProjectReferences.distanceToNextObstacle -= 2;
                ProjectReferences.distanceToNextTimeBonus += 5f;
                ProjectReferences.distanceToNextCoinBonus += 5f;
                ProjectReferences.distanceToNextLifeBonus += 5f;

                ProjectReferences.InGameInterfaceRef.ShowLevel(ProjectReferences.currentLevel.ToString());

                ProjectReferences.SoundManagerRef.AddFxSound("New_Level", 1, false);

                setMaxLevelSpeed(ProjectReferences.maxLevelSpeed);
                ProjectReferences.BotManagerRef.UpdateDistanceToNextBot(ProjectReferences.distanceToNextBot);
                ProjectReferences.ObstacleManagerRef.UpdateDistanceToNextObstacle(ProjectReferences.distanceToNextObstacle);
                ProjectReferences.BonusManagerRef.UpdateDistanceToNextBonus(ProjectReferences.distanceToNextTimeBonus, ProjectReferences.distanceToNextLifeBonus, ProjectReferences.distanceToNextCoinBonus);
            }
        }
    }

    /// <summary>
    /// Saving showTutorial as false means the next StartLevel loads false and skips the tutorial.
    /// </summary>
    private void EndOfTutorial()
    {
        ProjectReferences.TimeManagerRef.StartTimer();
        showTutorial = false;
        SaveManager.Save(SaveManager.SavedItems.showTutorial, showTutorial);
        ProjectReferences.InGameInterfaceRef.HideTutorial();
    }

    void OnGUI()
    {
    }




}
