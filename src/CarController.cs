/*
 * Steers a car between fixed lane positions and resolves what it runs into. Arrow keys,
 * screen-half touches and the ButtonDr/ButtonSt clicks all go through TurnLeft or TurnRight, which
 * clamp currentLine and then call ChangeLine. Every frame, Update casts rays toward
 * lineDestinationV and sorts the first hit by collider name into obstacle, bonus or bot handlers.
 * These change life, time, coins and achievement counters, and disable the hit collider. Life is
 * refilled from ProjectReferences.maxLife on each enable, and UpdateCarLife copies it into the
 * health UI and the shared gameOver flag.
 */
using UnityEngine;

public class CarController : MonoBehaviour {

	public Transform car;
	public Transform carBody;
	public Transform frontWheelLeft;
	public Transform frontWheelRight;

	/// <summary>
	/// Lane anchor points in index order: TurnLeft lowers the index, TurnRight raises it, and
	/// ResetCarPosition starts the car at index 1.
	/// </summary>
	public Transform[] allowedPositions;

	public Transform[] lineOriginH;

	public Transform[] lineDestinationV;
	public Transform[] lineDestinationH;
	public LayerMask layersToHit;

	private float life;
	private float maxLife;

	private int lastLine;
	private int currentLine;

	private Vector3 pozBeforeHit;
	private Vector3 rotationBeforeHit;

	private string logMessage;

	void Start () {
	
		// Highest valid lane index; for example, 3 anchors give 2, so lanes run 0 to 2.
		lastLine = (allowedPositions.Length - 1);

	}

	void OnEnable()
	{
		KeyEvents.onKeyPressed += KeyPressedEventHandler;
		ButtonEvents.onButtonClick += PerformClickActionsCarController;
		ButtonEvents.onScreenTouched += PerformTouchActions;

		// Runs on every enable, so re-enabling the car restores full health.
		maxLife = ProjectReferences.maxLife;
		life = maxLife;
	}

	void OnDisable()
	{
		KeyEvents.onKeyPressed -= KeyPressedEventHandler;
		ButtonEvents.onButtonClick -= PerformClickActionsCarController;
		ButtonEvents.onScreenTouched -= PerformTouchActions;
	}

	void OnDestroy()
	{
		KeyEvents.onKeyPressed -= KeyPressedEventHandler;
		ButtonEvents.onButtonClick -= PerformClickActionsCarController;
		ButtonEvents.onScreenTouched -= PerformTouchActions;
	}

	private void KeyPressedEventHandler(KeyCode keyName)
	{
		if (keyName == KeyCode.LeftArrow) 
		{
			TurnLeft();
		}

		if (keyName == KeyCode.RightArrow) 
		{
			TurnRight();
		}
			
	}

	private void PerformTouchActions(Vector2 position)
	{
		// Integer half-width splits the screen; on a screen 1080 pixels wide, x below 540 steers
		// left and 540 or more steers right.
		if (position.x < (Screen.width / 2))
		{
			TurnLeft();
		}
		else 
		{
			TurnRight();
		}
	}
				
	private void PerformClickActionsCarController(string name)
	{
		Debug.Log("name" + name);

		if (name == "ButtonDr") {
			TurnRight ();
		}

		if (name == "ButtonSt") {
			TurnLeft ();
		}
	}
		
	void Update () {
		
		for (var i = 0; i < lineDestinationV.Length; i++) {
				
			RaycastHit hitV;
			// Ray normalizes the direction, and distanceV caps the cast so nothing beyond the
			// target point counts.
			Ray rayV = new Ray (car.position, (lineDestinationV [i].position - car.position));
			float distanceV = Vector3.Distance (lineDestinationV [i].position, car.position);

			if (Physics.Raycast (rayV, out hitV, distanceV, layersToHit)) {

				logMessage = hitV.collider.name; 

				// Names are checked in this order, so a name holding both Obstacle and Bonus
				// counts as an obstacle, and a Bonus without Coin or Health counts as a time
				// bonus; anything else hit is expected to carry a Bot component.
				if (hitV.collider.name.Contains ("Obstacle")) {

					ObstacleHit (hitV);
				} else if (hitV.collider.name.Contains ("Bonus")) {

					if (hitV.collider.name.Contains ("Coin")) {
						CoinBonusHit (hitV);
					} else if (hitV.collider.name.Contains ("Health")) {
						LifeBonusHit (hitV);
					} else {
						TimeBonusHit (hitV);
					}

				} else {
				
					BotHit (hitV);
				}

				Debug.DrawRay (rayV.origin, rayV.direction * distanceV, Color.red);
				// Only one hit is handled per frame; every handler disables the collider, so the
				// same object is not hit again on later frames.
				break;

			} else {

				Debug.DrawRay (rayV.origin, rayV.direction * distanceV, Color.green);
			}
		}
	}

	/// <summary>
	/// Same life loss and collider disable as BotHit, but with no sound, time, coins, UI refresh or
	/// achievements.
	/// </summary>
	private void HitBotSide(RaycastHit hit, int direction)
	{
		life -= hit.collider.GetComponent<Bot>().BotHit();
		hit.collider.enabled = false;
		BotHitAnimationSide (direction);
	}

	private void BotHit(RaycastHit hit)
	{
		ProjectReferences.SoundManagerRef.AddFxSound(ProjectReferences.SoundManagerRef.carHitSound[Random.Range(0, ProjectReferences.SoundManagerRef.carHitSound.Length)]);

		// Subtracts the damage the Bot reports, then grants half a second of time and one coin,
		// and breaks the dodge streak below.
		life -= hit.collider.GetComponent<Bot>().BotHit();
		ProjectReferences.TimeManagerRef.UpdateTime(0.5f);
		ProjectReferences.InGameInterfaceRef.UpdateCoins(1);
		hit.collider.enabled = false;
		BotHitAnimation();

		UpdateCarLife();

		AchievementsManager.carsKilled++;
		AchievementsManager.consecutiveCarsKilled++;
		AchievementsManager.consecutiveCarsDodged = 0;

		// Equality checks fire each award only on the hit that brings its counter to that exact
		// value.
		if (AchievementsManager.carsKilled == 100)
		{
			AchievementsManager.Kill100Cars();
		}
		if (AchievementsManager.carsKilled == 300)
		{
			AchievementsManager.Kill300Cars();
		}
		if (AchievementsManager.carsKilled == 500)
		{
			AchievementsManager.Kill500Cars();
		}
		if (AchievementsManager.consecutiveCarsKilled == 10)
		{
			AchievementsManager.Kill10ConsecutiveCars();
		}
		if (AchievementsManager.consecutiveCarsKilled == 30)
		{
			AchievementsManager.Kill30ConsecutiveCars();
		}
		if (AchievementsManager.consecutiveCarsKilled == 50)
		{
			AchievementsManager.Kill50ConsecutiveCars();
		}
			
	}

	private void ObstacleHit(RaycastHit hit)
	{
		ProjectReferences.SoundManagerRef.AddFxSound(ProjectReferences.SoundManagerRef.obstacleHitSound[Random.Range(0, ProjectReferences.SoundManagerRef.obstacleHitSound.Length)]);

		life -= hit.collider.GetComponent<RoadObstacle>().ObstacleHit();
		hit.collider.enabled = false;
		ObstacleHitAnimation ();
			
		UpdateCarLife();


		AchievementsManager.obstaclesHit++;

		if (AchievementsManager.obstaclesHit == 10)
		{
			AchievementsManager.Hit10Obstacles();
		}
	}

	private void LifeBonusHit(RaycastHit hit)
	{
		// Adds the value the Bonus returns; the health UI shows it only at the next UpdateCarLife
		// call, since none is made here.
		life += hit.collider.GetComponent<Bonus>().BonusHit();
		hit.collider.enabled = false;
	}

	private void TimeBonusHit(RaycastHit hit)
	{
		// Return value is discarded; only the Bonus component's own handling and the collider
		// disable apply, as in CoinBonusHit.
		hit.collider.GetComponent<Bonus>().BonusHit();
		hit.collider.enabled = false;
	}

	private void CoinBonusHit(RaycastHit hit)
	{
		hit.collider.GetComponent<Bonus>().BonusHit();
		hit.collider.enabled = false;
	}

	public void UpdateCarLife()
	{
		// Life of 1 or less ends the game. Above that, the bar receives the lost fraction: with
		// maxLife 100 and life 75 it gets SetHealth(0.25), and the text truncates, so 75.9 shows
		// 75.
		if (life > 1) {
		
			ProjectReferences.InGameInterfaceRef.SetHealth ((maxLife - life) / maxLife);
			ProjectReferences.InGameInterfaceRef.healthText.text = ((int)life).ToString();

			ProjectReferences.gameOver = false;
		} else 
		{

			ProjectReferences.InGameInterfaceRef.healthText.text = "0";
			ProjectReferences.InGameInterfaceRef.SetHealth (1);

			ProjectReferences.gameOver = true;
			ProjectReferences.LevelManagerRef.GameOverSettings ();

		}
	}

	public void ResetCarPosition()
	{
		// Needs at least two anchors.
		currentLine = 1;

		car.position = allowedPositions[currentLine].position;
	}

	private void TurnLeft()
	{
		// At the edge the index stays put but ChangeLine still runs, so the sound, tilt and
		// side-change count happen even when the car cannot move.
		if (currentLine > 0) {
			
			currentLine--;
		}

		ChangeLine (-1);
	}

	private void TurnRight()
	{
		if (currentLine < lastLine) {
			
			currentLine++;
		}

		ChangeLine (1);
	}

	private void ChangeTouchLine(int newLine)
	{
		// Tween time scales with the lanes crossed: lane 0 to 2 gives 2 × 0.2 = 0.4 s. currentLine
		// changes at once, before the tween ends.
		int nrOfLinesToChange = Mathf.Abs (newLine - currentLine);

		ProjectReferences.CustomTweenRef.CustomTweenType ("MoveTo", car.gameObject, allowedPositions [newLine].position.x, allowedPositions [newLine].position.y, allowedPositions [newLine].position.z, (nrOfLinesToChange * 0.2f), iTween.EaseType.easeOutQuint);
		currentLine = newLine;

	}

	private void ChangeLine(int direction)
	{
		ProjectReferences.SoundManagerRef.AddFxSound(ProjectReferences.SoundManagerRef.changeSideSound[Random.Range(0,ProjectReferences.SoundManagerRef.changeSideSound.Length)]);

		// Position snaps instantly. Only a 5-degree yaw toward the move is tweened, tilted from
		// rotationBeforeHit (zero until the first obstacle hit), and its completion calls
		// ChangeLineAnimationInProgress here.
		car.position = allowedPositions [currentLine].position;
		ProjectReferences.CustomTweenRef.CustomTweenType ("RotateTo", car.gameObject, rotationBeforeHit.x, (rotationBeforeHit.y + 5 * direction), rotationBeforeHit.z, 0.05f, iTween.EaseType.linear, false, "ChangeLineAnimationInProgress", this.gameObject);

		AchievementsManager.nrOfroadSideChanges++;

		if (AchievementsManager.nrOfroadSideChanges == 100)
		{
			AchievementsManager.RoadSideChange100();
		}

		if (AchievementsManager.nrOfroadSideChanges == 500)
		{
			AchievementsManager.RoadSideChange500();
		}

		if (AchievementsManager.nrOfroadSideChanges == 1000)
		{
			AchievementsManager.RoadSideChange1000();
		}
	}

	/// <summary>
	/// Second half of the lane-change tilt: rotates back to zero rotation, not to
	/// rotationBeforeHit.
	/// </summary>
	private void ChangeLineAnimationInProgress()
	{		
		ProjectReferences.CustomTweenRef.CustomTweenType ("RotateTo", car.gameObject, 0, 0, 0, 0.05f, iTween.EaseType.easeInBounce, false, "ChangeLineAnimationComplete", this.gameObject);
	}

	private void ChangeLineAnimationComplete()
	{
		

	}

	private void BotHitAnimationSide(int direction)
	{
	}

	private void BotHitAnimation()
	{
	}

	private void ObstacleHitAnimation()
	{
		// The saved pose is the return target for ObstacleHitAnimationComplete and the base for
		// later lane-change tilts.
		pozBeforeHit = car.position;
		rotationBeforeHit = car.eulerAngles;

		// Lifts 0.5 up and 0.2 back while pitching 10 degrees over 0.1 s. Only the move's
		// completion triggers the return; the rotate's callback goes to the CustomTween object's
		// empty OnCompleteTween.
		ProjectReferences.CustomTweenRef.CustomTweenType ("MoveTo", car.gameObject, pozBeforeHit.x, pozBeforeHit.y + 0.5f, pozBeforeHit.z - 0.2f, 0.1f, iTween.EaseType.easeInBounce, false, "ObstacleHitAnimationComplete", this.gameObject);
		ProjectReferences.CustomTweenRef.CustomTweenType ("RotateTo", car.gameObject, rotationBeforeHit.x - 10, rotationBeforeHit.y, rotationBeforeHit.z, 0.1f, iTween.EaseType.easeInBounce, false, "OnCompleteTween", null);
	}

	private void ObstacleHitAnimationComplete()
	{
		// Both tweens return to the saved pose, in the car's current lane, over another 0.1 s.
		ProjectReferences.CustomTweenRef.CustomTweenType ("MoveTo", car.gameObject, allowedPositions [currentLine].position.x, pozBeforeHit.y, pozBeforeHit.z, 0.1f, iTween.EaseType.easeInBounce, false, "OnCompleteTween", null);
		ProjectReferences.CustomTweenRef.CustomTweenType ("RotateTo", car.gameObject, rotationBeforeHit.x, rotationBeforeHit.y, rotationBeforeHit.z, 0.1f, iTween.EaseType.easeInBounce, false, "OnCompleteTween", null);
	}

	private void BotHitAnimationComplete()
	{
	}

	private void BotHitAnimationCompleteSide()
	{
	}

}
