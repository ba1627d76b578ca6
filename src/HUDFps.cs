/*
 * Averages the frame rate over each updateInterval window and writes it to the attached UILabel.
 * The text is green at 25 FPS or more, yellow below 25 and red below 10, and a low rate is logged
 * as a warning.
 */
using UnityEngine;

public class HUDFps : MonoBehaviour {
	public float updateInterval = 0.5F;
    public bool isEnabled = true;

    private float accum   = 0;
	private int frames = 0;
	private float timeleft;
    private UILabel _fpsLabel = null;
    private float testFlightPassTime = 0f;

	void Start() {
		timeleft = updateInterval;
	}

    void OnEnable() {
        _fpsLabel = GetComponent<UILabel>();
    }

	void Update() {
		 timeleft -= Time.deltaTime;
		 // Each frame adds timeScale divided by deltaTime. At timeScale 1, frames of 0.02 seconds
		 // each add 50, so the window averages 50 FPS.
		 accum += Time.timeScale/Time.deltaTime;
		 ++frames;
         testFlightPassTime += Time.timeScale/Time.deltaTime;

		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// frames is at least 1 here, because it is incremented before the check.
			float fps = accum/frames;
			string format = string.Format("{0:F0} FPS",fps);
            _fpsLabel.text = format;

            if (fps < 25) {
                _fpsLabel.color = fps < 10 ? Color.red : Color.yellow;

                // testFlightPassTime grows by the same per-frame amount and is never reset by the
                // interval. A low rate logs a warning only once it exceeds 5, and then the counter
                // starts over.
                if (testFlightPassTime > 5f) {
                    MonoLog.LogWarning(MonoLog.Channel.Core, "HUDFPS::Update Fps less than 25");
                    testFlightPassTime = 0f;
                }
            }
            else {
                _fpsLabel.color = Color.green;
            }
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
