/*
 * Makes the camera follow the car sideways within x from -3 to 3, keeping its starting height and
 * depth; UpdateCamera can instead tween it to a fixed x.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
    public Transform car;
    GameObject cameraGo;
    Vector3 cameraPoz;
    bool followCar, moveByTween, cam3;
    float min, max;

// Use this for initialization
    void Start () {
        followCar = true;
        cameraGo = gameObject;
        cameraPoz = cameraGo.transform.position;
        max = 3;
        min = -3;
    }
    
    /// <summary>
    /// Updates camera position every frame horizontally
    /// </summary>
    void Update () {
        if(followCar) {
            // Closes 5·deltaTime of the gap each frame. Example: camera 0, car 2 and deltaTime
            // 0.02 give 0.2 before clamping.
            cameraPoz.x = Mathf.Lerp(cameraPoz.x, car.position.x, 5*Time.deltaTime);
            if(cameraPoz.x < min)
                cameraPoz.x = min;
            if(cameraPoz.x > max)
                cameraPoz.x = max;
            cameraGo.transform.position = cameraPoz;
        }
    }
    
    /// <summary>
    /// Moves the camera toward another position
    /// </summary>
    /// <param name="destination">Destination.</param>
    public void UpdateCamera(float destination) {
        if(moveByTween) {
            // Values past a limit become that limit, and anything between them maps to 0, so 5
            // gives 3 and 1 gives 0.
            if(destination > max)
                destination = max;
            else if(destination < min)
                destination = min;
            else
                destination = 0;
            ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", cameraGo, destination, cameraPoz.y, cameraPoz.z, 0.6f, iTween.EaseType.easeOutQuint, false, "OnCompleteTween", null, 0, "");
        }
    }
}
