/*
 * Static event hub for loading transitions, interface loads and popup closing. Listeners subscribe
 * to the static events, and other code calls the matching static method to raise one. Each method
 * skips the call when nobody is subscribed. LevelManager, for example, listens to
 * onPopupDestroyedDone only while it is paused.
 */
using UnityEngine;

public class LoadingEvents : MonoBehaviour
{
    public delegate void PositiveLoadingTransition(LoadingScript instance);
    public static event PositiveLoadingTransition onPositiveLoadingTransitionDone;

    public delegate void NegativeLoadingTransition();
    public static event NegativeLoadingTransition onNegativeLoadingTransitionDone;

    public delegate void NewInterfaceLoading(GameObject currentInterface);
    public static event NewInterfaceLoading onNewInterfaceLoadingDone;

    /// <summary>
    /// close defaults to true; LevelManager resumes the game only when it is true.
    /// </summary>
    public delegate void PopupDestroyed(GameObject currentPopup, bool close = true);
    public static event PopupDestroyed onPopupDestroyedDone;

    public delegate void MiddleTransition();
    public static event MiddleTransition onMiddleTransitionReached;

    /// <summary>
    /// The null check keeps a raise with no listeners from throwing a NullReferenceException; the
    /// other raisers below do the same.
    /// </summary>
    public static void PositiveLoadingTransitionDone(LoadingScript instance)
    {
        if (onPositiveLoadingTransitionDone != null)
        {
            Debug.Log("hai ma");
            onPositiveLoadingTransitionDone(instance);
        }
    }

    public static void NegativeLoadingTransitionDone()
    {
        if (onNegativeLoadingTransitionDone != null)
        {
            onNegativeLoadingTransitionDone();
        }
    }

    public static void NewInterfaceLoadingDone(GameObject currentInterface)
    {
        if (onNewInterfaceLoadingDone != null)
        {
            onNewInterfaceLoadingDone(currentInterface);
        }
    }

    /// <summary>
    /// Calling this without close passes true, which tells a paused LevelManager to resume.
    /// </summary>
    public static void PopupDestroyedDone(GameObject currentPopup, bool close = true)
    {
        if (onPopupDestroyedDone != null)
        {
            onPopupDestroyedDone(currentPopup, close);
        }
    }

    public static void MiddleTransitionReached()
    {
        if (onMiddleTransitionReached != null)
        {
            onMiddleTransitionReached();
        }
    }

   


}
