/*
 * A bonus on the road. BonusManager adds it to a pooled bonus object each time one spawns; it moves
 * toward the car with the road and, once past the car, reports itself destroyed. When the car hits
 * it, it plays its pick sound, flies to its HUD target and reports itself collected there. The kind
 * comes from the object's name, as in BonusManager and CarController: "Coin", "Health", else time.
 */
using UnityEngine;

public class Bonus : MonoBehaviour {

	// Plain values: a coin bonus gives 5 coins, a health bonus 20 life, a time bonus 5 seconds.
	const float coinValue = 5;
	const float healthValue = 20;
	const float timeValue = 5;

	public bool notMovable;

	Vector3 target;
	float bonusValue;

	public void MakeReferences(Vector3 _target) {
		target = _target;
		notMovable = false;
		GetComponent<Collider>().enabled = true;
	}

	public void MoveBonus(float speed) {
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - speed);

		if(transform.position.z < -200) {
			GeneralEvents.BonusDestroy(gameObject);
			CountForTutorial();
			Destroy(this);
		}
	}

	public float BonusHit() {
		notMovable = true;
		SoundManager soundManager = ProjectReferences.SoundManagerRef;
		if(name.Contains("Coin")) {
			bonusValue = coinValue;
			soundManager.AddFxSound(soundManager.coinPickSound);
		}
		else if(name.Contains("Health")) {
			bonusValue = healthValue;
			soundManager.AddFxSound(soundManager.healthPickSound);
		}
		else {
			bonusValue = timeValue;
			soundManager.AddFxSound(soundManager.timePickSound);
		}
		CountForTutorial();

		ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", gameObject, target.x, target.y, target.z, 0.5f, iTween.EaseType.easeOutQuad, false, "BonusReachedTarget", gameObject, 0, string.Empty);
		return bonusValue;
	}

	void BonusReachedTarget() {
		GeneralEvents.BonusPicked(gameObject, bonusValue);
		Destroy(this);
	}

	/// <summary>
	/// The bonus step of the tutorial ends with the first bonus collected or passed.
	/// </summary>
	void CountForTutorial() {
		if(LevelManager.showTutorial3) {
			LevelManager.nrOfBonuses++;
			if(LevelManager.nrOfBonuses > 0) {
				LevelManager.showTutorial3 = false;
				LevelManager.tutorialDone = true;
			}
		}
	}
}
