/*
 * Keeps one camera object alive across scene loads: the first instance persists and any later
 * instance destroys itself at once.
 */
using UnityEngine;

public class OneCamera : MonoBehaviour {

	private static bool created = false;

	void Awake() {
		if (!created) {
			DontDestroyOnLoad(this.gameObject);
			created = true;
		}
		else
        {
			Debug.Log("camera exists");
			DestroyImmediate(this.gameObject);
		}

	}
}
