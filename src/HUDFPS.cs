using UnityEngine;

public class HUDFPS : MonoBehaviour{
	public float updateInterval = 0.5f;
	float accum;
	int frames;
	float timeleft;
	public static string displayFPS;
	public static float FPS;

	void Start (){
        this.timeleft = this.updateInterval;
    }

    void Update (){
        this.timeleft -= Time.deltaTime;
        this.accum += Time.timeScale / Time.deltaTime;
        this.frames++;

        // Interval ended - update GUI text and start new interval
        if (this.timeleft <= 0.0) {
            // display two fractional digits (f2 format)
            FPS = this.accum / this.frames;
            displayFPS = string.Format("{0:F2} FPS", FPS);
            this.timeleft = this.updateInterval;
            this.accum = 0;
            this.frames = 0;
        }
    }
    void OnGUI (){
    }
}
