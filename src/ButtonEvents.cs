using UnityEngine;

public class ButtonEvents : MonoBehaviour {
#region Events
    public delegate void ButtonClicked(string buttonName);
    public static event ButtonClicked onButtonClick;

    public delegate void ScreenTouched(Vector2 position);
    public static event ScreenTouched onScreenTouched;
    
    public delegate void ButtonHovered(string buttonName);
    public static event ButtonHovered onButtonHovered;
#endregion

    /// <summary>
    /// Triggers the click event.
    /// </summary>
    /// <param name="name">Name of the button.</param>
    public static void TriggerClickEvent(string name) {
        if(onButtonClick != null) {
            onButtonClick(name);
        }
    }

    /// <summary>
    /// Triggers the screen touch event
    /// </summary>
    /// <param name="position">Screen Position</param>
    public static void TriggerScreenTouchEvent(Vector2 position) {
        if(onScreenTouched != null) {
            onScreenTouched(position);
        }
    }

    /// <summary>
    /// Triggers the Hover event
    /// </summary>
    /// <param name="name">Name of the button.</param>
    public static void TriggerHoverEvent(string name) {
        if(onButtonHovered != null) {
            onButtonHovered(name);
        }
    }
}
