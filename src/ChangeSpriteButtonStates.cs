/*
 * Shows the hover sprite only while onButtonHovered keeps naming this object. The handler sets a
 * flag, and Update applies the matching sprite and then clears the flag, so a frame without a
 * hover event reverts to the normal sprite.
 */
using UnityEngine;

public class ChangeSpriteButtonStates : MonoBehaviour {

	public Sprite normalTexture;
	public Sprite hoverTexture;

	SpriteRenderer BG;

	bool buttonHovered = false;

	void OnEnable()
	{
		ButtonEvents.onButtonHovered += ButtonHovered;
	}

	void OnDisable()
	{
		ButtonEvents.onButtonHovered -= ButtonHovered;
	}

	void ButtonHovered(string name)
	{
		if (name == this.gameObject.name) 
		{
			buttonHovered = true;
		}
	}

	void Start () {

		BG = this.gameObject.GetComponent<SpriteRenderer>();

	}
	
	// Update is called once per frame
	void Update () {

		if (buttonHovered) {
		
			if (BG.sprite != hoverTexture) {
				BG.sprite = hoverTexture;
			}
		} else {

			if (BG.sprite != normalTexture) {
				BG.sprite = normalTexture;
			}
		}

		buttonHovered = false;
	}
}
