/*
 * Recycles a fixed pool of small explosions round-robin. Each call advances the index before use,
 * so a pool of 3 yields 1, 2, 0, 1. It places the effect 0.5 above the point, tweens it to z -60
 * and queues it. Each call's 2.1 s Invoke then deactivates the oldest queued effect, unless it
 * was queued again since.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExplosionManager : MonoBehaviour {

	public GameObject[] smallExplosion;
	public GameObject[] bigExplosion;

	public List<GameObject> activeExplosions;

	private int smallExplosionIndex;
	private int bigExplosionIndex;

	private float ypoz;

	void OnEnable () {

		smallExplosionIndex = 0;
		bigExplosionIndex = 0;

	}

	public void AddSmallExplosion(Vector3 position)
	{
		smallExplosionIndex++;

		if (smallExplosionIndex == smallExplosion.Length)
		{
			smallExplosionIndex = 0;
		}
			

		ypoz = position.y + 0.5f;

		smallExplosion[smallExplosionIndex].transform.position = new Vector3(position.x, ypoz, position.z);

		smallExplosion[smallExplosionIndex].SetActive(true);

		ProjectReferences.CustomTweenRef.CustomTweenType ("MoveTo", smallExplosion[smallExplosionIndex], position.x, ypoz, -60, 1, iTween.EaseType.linear);

		activeExplosions.Add (smallExplosion[smallExplosionIndex]);

		Invoke ("DisableSmallExplosion", 2.1f);
	}

	private void DisableSmallExplosion()
	{
		if (activeExplosions.IndexOf (activeExplosions [0], 1) < 0)
		{
			activeExplosions [0].SetActive (false);
		}
		activeExplosions.RemoveAt (0);

	}

}
