/*
 * Static hub for key events: InputManager raises them and handlers such as InGameInterface
 * subscribe, and raising one with no subscribers does nothing.
 */
using UnityEngine;

public class KeyEvents : MonoBehaviour
{
	public delegate void KeyHold(KeyCode keycode);

	public delegate void KeyPressed(KeyCode keycode);

	public static event KeyEvents.KeyPressed onKeyPressed;

	public static event KeyEvents.KeyHold onKeyHold;

	public static void TriggerKeyPressedEvent(KeyCode keycode)
	{
		if (KeyEvents.onKeyPressed != null)
		{
			KeyEvents.onKeyPressed(keycode);
		}
	}

	public static void TriggerKeyHoldEvent(KeyCode keycode)
	{
		if (KeyEvents.onKeyHold != null)
		{
			KeyEvents.onKeyHold(keycode);
		}
	}
}
