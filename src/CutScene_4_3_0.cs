/*
 * Plays a timed intro cutscene. Start creates a one-pixel fade texture, records the start time and
 * starts a chain of coroutines, Action1 to Action4, each of which waits and then fires one step:
 * the wolf sound, the dust, handing control back to the game, and finally deactivating this
 * object. While the chain runs, Update sets Time.timeScale from a curve when slow motion is
 * enabled and sets the overlay alpha from fadeCurve. A single tap or click before the handoff
 * triples the time scale. OnGUI draws the overlay across the whole screen every frame.
 */
using UnityEngine;
using System.Collections;

public class CutScene_4_3_0 : MonoBehaviour {
    
    public enum SlowMotionType {
        none,
        enable
    }
    public SlowMotionType slowMotion;
    public AnimationCurve slowMotionCurve;
    private float time;
    private float timeOffset;
    public AnimationCurve fadeCurve;
    private Color fadeColour = Color.black;
    private float tAlpha = 1.0f;
    private Texture2D aTexture;
    public bool timeInfo;
    private bool skip = true;
    public GameObject soundMediator;
    public GameObject dust;
    public GameObject fovCamera;
    public GameObject pursuitMonsterWolf;
    public GameObject gameController;

    // Use this for initialization
    void Start() {
        // OnGUI stretches this 1x1 texture over the screen. Its one pixel starts as opaque black,
        // so the screen stays covered until fadeCurve lowers the alpha.
        aTexture = new Texture2D(1,1, TextureFormat.ARGB32, false);
        aTexture.SetPixel(0,0, fadeColour);
        aTexture.Apply();

        timeOffset = Time.time;
        StartCoroutine(Action1());
    }

    IEnumerator Action1() {
        float waitTime = 0.0f;
        // WaitForSeconds runs on scaled time, so slow motion and the tap speedup stretch or shrink
        // every step. At timeScale 1 the delays add up to 4.65 seconds (0 + 0.75 + 3.8 + 0.1)
        // before the object is disabled.
        yield return new WaitForSeconds(waitTime);
        soundMediator.SendMessage("PlaySoundSFX", "Wolf_intro");

        StartCoroutine(Action2());
    }
    
    IEnumerator Action2() {
        float waitTime = 0.75f;
        yield return new WaitForSeconds(waitTime);
        dust.SetActive(true);

        StartCoroutine(Action3());
    }


    IEnumerator Action3() {
        float waitTime = 3.8f;
        yield return new WaitForSeconds(waitTime);
        // Clearing skip ends the tap window, and resetting timeScale to 1 undoes any slow motion
        // or tripling before gameplay resumes.
        skip = false;
        Time.timeScale = 1f;
        fovCamera.GetComponent<Camera>().enabled = true;

        pursuitMonsterWolf.SendMessage("StopCutScene");
        gameController.SendMessage("StartWaitForTap");

        StartCoroutine(Action4());
    }

    IEnumerator Action4() {
        float waitTime = 0.1f;
        yield return new WaitForSeconds(waitTime);
        // Deactivating the object stops this component's Update and OnGUI, so the overlay is no
        // longer drawn.
        gameObject.SetActive(false);
    }
    
    // Update is called once per frame
    void Update() {
        // timeOffset is set in Start, so time is seconds since the cutscene started.
        time = Time.time - timeOffset;

        // Time.time is scaled time, so while the curve slows timeScale, the clock the curve is
        // read against slows too.
        if (slowMotion.ToString() == "enable") {
            Time.timeScale = slowMotionCurve.Evaluate(time);
        }
        if (null != fadeCurve) {
            tAlpha = fadeCurve.Evaluate(time);		
            
            aTexture.SetPixel(0,0, new Color(fadeColour.r, fadeColour.g, fadeColour.b, tAlpha));
            aTexture.Apply();
        }

        if (skip) {
            if (Input.GetMouseButton(0) || Input.touchCount > 0) {
                skip = false;
                // The tap multiplies whatever timeScale is current, so 0.5 becomes 1.5. Because
                // skip is cleared here, a second tap has no effect.
                Time.timeScale *= 3f;
            }
        }
    }

    void OnGUI() {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), aTexture);

        if (timeInfo) {
            GUI.color = Color.red;
            // The format shows at most one decimal place: 2.34 prints as 2.3 and 2.0 prints as 2.
            GUI.Label(new Rect(Screen.width/2 - 100, Screen.height - 40, 300, 40), "Time: " + string.Format("{0:0.#}", time));
        }
    }
}
