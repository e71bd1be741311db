/*
 * Runs a popup's lifecycle. Start spawns a black overlay and fades it toward 0.8 alpha, and half a
 * second later the popup slides from y 220 to 200 and starts listening for clicks and keys. Each
 * close path slides the popup to y 215 and fades and destroys the overlay. It names a completion
 * method that destroys the popup and reports to LoadingEvents, in some cases also loading another
 * screen. OnDestroy removes the static event subscriptions made in EnableInterface.
 */
using UnityEngine;
using System.Collections;

public class PopupManager : MonoBehaviour {
	
	/// <summary>
	/// Name of the popup to reopen in LoadParentPopup; set through SetParent.
	/// </summary>
	string parentPopup;
	GameObject black;
	SpriteRenderer rend;

	// Use this for initialization
	public virtual void Start () {
		black = Instantiate(Resources.Load("Textures/Black")) as GameObject;
		black.transform.position = new Vector3 (0, 100, 0);
		gameObject.transform.position = new Vector3 (0, 220, 0);

		rend = black.GetComponent<SpriteRenderer>();

		// Input is hooked up only when the slide-in starts, so clicks and keys are ignored for the
		// first half second.
		Invoke ("StartTween", 0.5f);

		StartCoroutine (FadeInBlack (0.5f, 0.8f));

	}

	/// <summary>
	/// Alpha grows by deltaTime/time per frame, so time is the seconds for a full 0 to 1 ramp: from
	/// 0 with time 0.5, the 0.8 cap is reached in about 0.4 s. The last frame can overshoot, hence
	/// the clamp after the loop.
	/// </summary>
	IEnumerator FadeInBlack (float time, float maxAplpa) {
		Color c = rend.color;
		while (c.a < maxAplpa) {
			c.a += (Time.deltaTime / time);
			rend.color = c;
			yield return null;
		}
		c.a = maxAplpa;
		rend.color = c;
	}

	/// <summary>
	/// From alpha 0.8 with time 0.3 this takes about 0.24 s, and then the overlay object is
	/// destroyed.
	/// </summary>
	IEnumerator FadeOutBlack (float time) {
		Color c = rend.color;
		while (c.a > 0f) {
			c.a -= (Time.deltaTime / time);
			rend.color = c;
			yield return null;
		}
		Destroy (black);
	}

	void StartTween () {
		ProjectReferences.CustomTweenRef.CustomTweenType ("MoveTo", gameObject, 0, 200, 0, 0.3f, iTween.EaseType.easeOutExpo, false, "OnCompleteTween", null, 0, string.Empty);
		EnableInterface ();
	}

	public void SetParent (string _parentPopup) {
		parentPopup = _parentPopup;
	}

	public virtual void OnDestroy() {
		DisableInterface();
	}

	public virtual void EnableInterface() {
		Debug.Log ("EnablePopupManager add click actions");
		ButtonEvents.onButtonClick += PerformClickActionsPopupManager;
		KeyEvents.onKeyPressed += KeyPressedPopupManager;
	}

	public virtual void DisableInterface() {
		Debug.Log ("DISABLE POPUP MANAGER remove click actions");
		ButtonEvents.onButtonClick -= PerformClickActionsPopupManager;
		KeyEvents.onKeyPressed -= KeyPressedPopupManager;
	}

	public virtual void PerformClickActionsPopupManager(string buttonName) {
		Debug.Log ("popup:" + buttonName);
		if (buttonName == "CloseButton") {
			ProjectReferences.SoundManagerRef.AddFxSound ("Button3", 1f, false);
			ClosePopup ();
		}
	}

	public virtual void KeyPressedPopupManager(KeyCode keycode) {
		// Escape closes the popup only while the input manager's camera is the popup camera.
		if (ProjectReferences.InputManagerRef.mainCamera == ProjectReferences.popupCameraRef) {
			if (keycode == KeyCode.Escape) {
				ClosePopup ();
			}
		}
	}

	/// <summary>
	/// Same slide-out as ClosePopup, but whatToLoad names the method run when the move ends, such
	/// as LoadGame or LoadShop.
	/// </summary>
	public void ForceClosePopup(string whatToLoad) {
		ProjectReferences.CustomTweenRef.CustomTweenType ("MoveTo", gameObject, 0, 215, 0, 0.3f, iTween.EaseType.easeInExpo, false, whatToLoad, gameObject, 0, string.Empty);
		StartCoroutine (FadeOutBlack (0.3f));
	}

	public void ClosePopup() {
		Debug.Log ("CLOSE POPUP");
		ProjectReferences.CustomTweenRef.CustomTweenType ("MoveTo", gameObject, 0, 215, 0, 0.3f, iTween.EaseType.easeInExpo, false, "DestroyPopup", gameObject, 0, string.Empty);
		StartCoroutine (FadeOutBlack (0.3f));
	}

	public void HidePopup() {
		Debug.Log ("Hide POPUP");
		ProjectReferences.CustomTweenRef.CustomTweenType ("MoveTo", gameObject, 0, 215, 0, 0.3f, iTween.EaseType.easeInExpo, false, "PopupHideComplete", gameObject, 0, string.Empty);
		StartCoroutine (FadeOutBlack (0.3f));
	}

	void PopupHideComplete() {
		Destroy (gameObject);
	}

	void DestroyPopup() {
		Debug.Log ("destroy popup");
		// Destroy is deferred to the end of the frame, so gameObject is still valid for the report
		// below.
		Destroy (gameObject);
		if (ProjectReferences.sideMenuIsActive == false) {
			LoadingEvents.PopupDestroyedDone (gameObject, true);
		}
	}

	void LoadTitleScreen() {
		Destroy (gameObject);

		LoadingEvents.PopupDestroyedDone (gameObject, false);
		ProjectReferences.GameManagerRef.LoadTitleScreen();
	}

	void LoadGame() {
		Destroy (gameObject);

		LoadingEvents.PopupDestroyedDone (gameObject, false);
		ProjectReferences.GameManagerRef.LoadMainGame();
	}

	void LoadShop() {
		Destroy (gameObject);

		LoadingEvents.PopupDestroyedDone (gameObject, false);
		ProjectReferences.GameManagerRef.LoadInterface ("Shop");
	}

	void LoadUpgrades() {
		Destroy (gameObject);

		LoadingEvents.PopupDestroyedDone (gameObject, false);
		ProjectReferences.GameManagerRef.LoauUpgrades ();
	}

	/// <summary>
	/// With a parent name, the popup reports false and asks GameManager to open the parent;
	/// otherwise it reports true. Either way, HidePopup slides this one out, and its completion
	/// does not report again.
	/// </summary>
	public void LoadParentPopup() {
		if (parentPopup != string.Empty) {
			LoadingEvents.PopupDestroyedDone (gameObject, false);
			ProjectReferences.GameManagerRef.LoadPopup(parentPopup, string.Empty, string.Empty, null);
		} else {
			LoadingEvents.PopupDestroyedDone (gameObject, true);
		}
		HidePopup ();
	}

}
