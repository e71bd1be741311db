/*
 * Static switches that turn the LevelManager and InputManager components held in ProjectReferences
 * on or off; enabling input also hands the input manager a camera.
 */
using UnityEngine;

public class ScriptsManager : MonoBehaviour {

    public static void EnableGameScripts()
    {
        ProjectReferences.LevelManagerRef.enabled = true;
    }
    
    public static void DisableGameScripts()
    {
        ProjectReferences.LevelManagerRef.enabled = false;
    }
  
    public static void EnableInput(GameObject cameraRef)
    {
        ProjectReferences.InputManagerRef.enabled = true;
        ProjectReferences.InputManagerRef.SetCamera(cameraRef);
    }
    
    public static void DisableInput()
    {
        ProjectReferences.InputManagerRef.enabled = false;
    }
}
