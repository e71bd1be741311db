using UnityEngine;

public class CameraController : MonoBehaviour {
    public Transform car;
    GameObject cameraGo;
    Vector3 initialCameraPoz;
    bool cam1, cam2, cam3;
    float min, max;

// Use this for initialization
    void Start () {
        cam1 = true;
        cameraGo = gameObject;
        initialCameraPoz = cameraGo.transform.position;
        max = 3;
        min = -3;
    }
    
    /// <summary>
    /// Updates camera position every frame horizontally
    /// </summary>
    void Update () {
        if(cam1) {
            initialCameraPoz.x = Mathf.Lerp(initialCameraPoz.x, car.position.x, 5*Time.deltaTime);
            if(initialCameraPoz.x < min)
                initialCameraPoz.x = min;
            if(initialCameraPoz.x > max)
                initialCameraPoz.x = max;
            cameraGo.transform.position = initialCameraPoz;
        }
    }
    
    /// <summary>
    /// Moves the camera toward another position
    /// </summary>
    /// <param name="destination">Destination.</param>
    public void UpdateCamera(float destination) {
        if(cam2) {
            if(destination > max)
                destination = max;
            else if(destination < min)
                destination = min;
            else
                destination = 0;
            ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", cameraGo, destination, initialCameraPoz.y, initialCameraPoz.z, 0.6f, iTween.EaseType.easeOutQuint, false, "OnCompleteTween", null, 0, "");
        }
    }
}
