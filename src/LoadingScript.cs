/*
 * The loading transition's cover. AssetsLoader makes it on its own object the first time a
 * transition is needed, and it stays across level loads. Covering and uncovering each take
 * transitionTime seconds (at least one frame): the end of covering raises
 * LoadingEvents.PositiveLoadingTransitionDone(this), the end of uncovering
 * LoadingEvents.NegativeLoadingTransitionDone().
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour {

	public float transitionTime = 0.3f;

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Covers the screen.
	/// </summary>
	public void StartPositiveTransition() {
		Debug.Log("Loading transition: cover");
		StopAllCoroutines();
		StartCoroutine(Transition(true));
	}

	/// <summary>
	/// Uncovers the screen.
	/// </summary>
	public void StartNegativeTransition() {
		Debug.Log("Loading transition: uncover");
		StopAllCoroutines();
		StartCoroutine(Transition(false));
	}

	IEnumerator Transition(bool positive) {
		float elapsed = 0;
		do {
			yield return null;
			elapsed += Time.deltaTime;
		} while(elapsed < transitionTime);

		if(positive) {
			LoadingEvents.PositiveLoadingTransitionDone(this);
		} else {
			LoadingEvents.NegativeLoadingTransitionDone();
		}
	}
}
