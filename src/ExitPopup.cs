/*
 * Swaps the popup's text objects for new ones filled through TextManager, then runs the base popup
 * setup. After the base click handling, ExitButton plays a sound and quits the application.
 */
using UnityEngine;

public class ExitPopup : PopupManager {

	public override void Start ()
	{
		Destroy (GameObject.Find ("ExitButtonText"));
		Destroy (GameObject.Find ("PopupText"));

		TextManager.GetTextToMatchCollider (TextIds.yes_id, GameObject.Find ("ExitButtonTextNew").GetComponent<TextMesh> ());
		TextManager.GetTextToMatchCollider (TextIds.exitMessage_id, GameObject.Find ("PopupTextNew").GetComponent<TextMesh> ());

		base.Start ();
	}

	public override void PerformClickActionsPopupManager(string buttonName)
	{			
		base.PerformClickActionsPopupManager (buttonName);

		if (buttonName == "ExitButton") 
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");
			Debug.Log ("QUIT");
			Application.Quit ();
		}
	}
}
