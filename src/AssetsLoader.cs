/*
 * Loads popups and interfaces from Resources and runs the loading transition around interface and
 * level changes. A transition covers the screen (LoadingScript), then, while it is covered, destroys
 * the old interface or asks for the level and waits for the next frame, when the level is loaded
 * (Unity loads it after the current frame), and instantiates the new interface, then uncovers and raises
 * LoadingEvents.NewInterfaceLoadingDone with the new interface (null after a bare level load).
 * LoadNewLevel also raises LoadingEvents.MiddleTransitionReached once the level is loaded and, when
 * continueTransition is false, stays covered until ContinueLevelTransition is called.
 * A request made while a transition runs is ignored.
 */
using UnityEngine;
using System.Collections;

public class AssetsLoader : MonoBehaviour {

	LoadingScript loadingScript;

	bool transitionRunning;
	bool waitingForContinue;
	bool continueTransition;
	bool raiseMiddleTransition;

	string newInterfaceName;
	string newLevelName;
	GameObject oldInterface;
	GameObject newInterface;

	public GameObject LoadPopup(string popupName) {
		Debug.Log("Assets loader -> load popup " + popupName);
		return LoadFromResources("Popups/", popupName);
	}

	public void LoadNewInterface(string interfaceName, GameObject currentInterface, bool _continueTransition) {
		StartTransition(interfaceName, currentInterface, null, false, _continueTransition);
	}

	public void LoadInterfaceInNewLevel(string interfaceName, string levelName, bool _continueTransition) {
		StartTransition(interfaceName, null, levelName, false, _continueTransition);
	}

	public void LoadNewLevel(string levelName, bool _continueTransition) {
		StartTransition(null, null, levelName, true, _continueTransition);
	}

	/// <summary>
	/// Uncovers a transition that waits after its middle; asked before the middle, the transition
	/// uncovers as soon as it gets there.
	/// </summary>
	public void ContinueLevelTransition() {
		if(!transitionRunning) {
			Debug.Log("Assets loader -> no transition to continue");
			return;
		}
		continueTransition = true;
		if(waitingForContinue) {
			Uncover();
		}
	}

	void StartTransition(string interfaceName, GameObject currentInterface, string levelName, bool middleTransition, bool _continueTransition) {
		if(transitionRunning) {
			Debug.Log("Assets loader -> transition already running, ignored " + interfaceName + " " + levelName);
			return;
		}
		transitionRunning = true;
		waitingForContinue = false;
		newInterfaceName = interfaceName;
		oldInterface = currentInterface;
		newLevelName = levelName;
		raiseMiddleTransition = middleTransition;
		continueTransition = _continueTransition;
		newInterface = null;

		if(!loadingScript) {
			loadingScript = new GameObject("LoadingScript").AddComponent<LoadingScript>();
		}
		LoadingEvents.onPositiveLoadingTransitionDone += PositiveTransitionDone;
		loadingScript.StartPositiveTransition();
	}

	void PositiveTransitionDone(LoadingScript instance) {
		LoadingEvents.onPositiveLoadingTransitionDone -= PositiveTransitionDone;

		if(newLevelName != null) {
			Debug.Log("Assets loader -> load level " + newLevelName);
			Application.LoadLevel(newLevelName);
			StartCoroutine(LevelLoaded());
			return;
		}
		if(oldInterface) {
			Destroy(oldInterface);
		}
		MiddleReached();
	}

	// The level is loaded after the current frame finishes: the transition goes on in the next frame.
	IEnumerator LevelLoaded() {
		yield return null;
		MiddleReached();
	}

	void MiddleReached() {
		oldInterface = null;
		if(newInterfaceName != null) {
			newInterface = LoadFromResources("Interfaces/", newInterfaceName);
		}

		if(raiseMiddleTransition) {
			LoadingEvents.MiddleTransitionReached();
		}

		if(continueTransition) {
			Uncover();
		} else {
			waitingForContinue = true;
		}
	}

	void Uncover() {
		waitingForContinue = false;
		LoadingEvents.onNegativeLoadingTransitionDone += NegativeTransitionDone;
		loadingScript.StartNegativeTransition();
	}

	void NegativeTransitionDone() {
		LoadingEvents.onNegativeLoadingTransitionDone -= NegativeTransitionDone;
		transitionRunning = false;
		GameObject loadedInterface = newInterface;
		newInterface = null;
		LoadingEvents.NewInterfaceLoadingDone(loadedInterface);
	}

	GameObject LoadFromResources(string folder, string objectName) {
		Object prefab = Resources.Load(folder + objectName);
		if(prefab == null) {
			Debug.LogError(folder + objectName + " was not found in Resources");
			return null;
		}
		GameObject loadedObject = Instantiate(prefab) as GameObject;
		loadedObject.name = objectName;
		return loadedObject;
	}
}
