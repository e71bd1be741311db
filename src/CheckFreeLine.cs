/*
 * Trigger flag that marks a lane free while no collider is inside it, plus a per-frame flag
 * cleared in every Update.
 */
using UnityEngine;

public class CheckFreeLine : MonoBehaviour {

	public bool available;
	public bool alreadyUsedThisFrame;

	void Start () {
	
		available = true;
	}
	
	void Update () {
	
		alreadyUsedThisFrame = false;
	}

	void OnTriggerEnter(Collider other)
	{
		available = false;
	}

	void OnTriggerStay(Collider other)
	{
		available = false;
	}

	void OnTriggerExit(Collider other)
	{
		available = true;
	}
}
