/*
 * Shows a popup with a message and an optional picture. `LoadPopup` sets the message right after
 * adding the component, before `Start` runs, and `Start` then writes that text into one of two
 * text objects, removing the other. Close and Escape both reopen the parent popup unless the side
 * menu is active, in which case the popup just closes.
 */
using UnityEngine;

public class GenericPopup : PopupManager {
	
	string popupText;
	
	public override void Start() {
		Debug.Log ("START" + popupText);
	
		// Chinese, Russian, Japanese and Korean use the `TextMesh` object; every other language
		// uses the bitmap-font label with the project's bitmap font prefabs.
		if (TextManager.currentLanguage == SuportedLanguages.ZH || TextManager.currentLanguage == SuportedLanguages.RU ||
		    TextManager.currentLanguage == SuportedLanguages.JA || TextManager.currentLanguage == SuportedLanguages.KO) {
			Destroy(GameObject.Find("PopupText"));
			TextManager.GetTextToMatchCollider(popupText, GameObject.Find("PopupTextNew").GetComponent<TextMesh>());
		}
		else {
			Destroy(GameObject.Find("PopupTextNew"));
			TextManager.GetTextToMatchCollider(popupText, GameObject.Find("PopupText").GetComponent<BitmapFontLabel>(), ProjectReferences.SuportedFontsRef.bitmapFontPrefabs );
		}
		base.Start();
	}

	public void SetPopupMessage(string message) {
		Debug.Log ("aaaaaaaaaaaaa");
		popupText = message;
	}
	
	public void SetPopupPicture(Sprite picture) {
		if(picture == null) {
			Destroy(GameObject.Find("AchievementHolder"));
		}
		else {
			GameObject.Find("AchievementHolder").GetComponent<SpriteRenderer>().sprite = picture;
		}
	}
	
	public override void PerformClickActionsPopupManager (string buttonName){
		if (buttonName == "CloseButton") {
			
			if(ProjectReferences.sideMenuIsActive == false) {
				// Any exception from reopening the parent falls back to simply closing this popup.
				try {
					LoadParentPopup();
				}
				catch {
					ClosePopup();
				}
			}
			else {
				ClosePopup();
			}
		}
	}
	
	public override void KeyPressedPopupManager (KeyCode keycode){
		// Escape is handled only while input is on the popup camera; unlike the close button, this
		// path has no fallback if reopening the parent fails.
		if(ProjectReferences.InputManagerRef.mainCamera == ProjectReferences.popupCameraRef) {
			if(keycode == KeyCode.Escape) {

				if(ProjectReferences.sideMenuIsActive == false) {
					LoadParentPopup();
				}
				else {
					ClosePopup();
				}
			}
		}
	}
	
	
}
