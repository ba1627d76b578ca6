/*
 * Plays a timed cutscene. On start it builds a one-pixel fade texture, enables the sequence camera
 * and starts a chain of coroutines: each one waits a fixed delay, sends messages to other objects,
 * then starts the next. Update drives Time.timeScale and the fade alpha from curves evaluated at
 * the elapsed time, and lets one click or touch speed playback up. OnGUI stretches the fade
 * texture over the whole screen. The chain ends by resetting the time scale, enabling the player
 * and UI cameras, and deactivating this object.
 */
#region Unknown Files
public class CutScene_4_9_0 : UnityEngine.MonoBehaviour {
    #region Fields
    public CutScene_4_9_0.SlowMotionType slowMotion;
    public UnityEngine.AnimationCurve slowMotionCurve;
    private float time;
    private float timeOffset;
    public UnityEngine.AnimationCurve fadeCurve;
    private UnityEngine.Texture2D aTexture;
    public bool timeInfo;
    public UnityEngine.Camera CameraForSequence;
    public UnityEngine.GameObject soundMediator;
    public UnityEngine.Animation player;
    public UnityEngine.GameObject playerCustomization;
    public UnityEngine.GameObject playerAnimator;
    public UnityEngine.GameObject flashTransformation;
    public UnityEngine.GameObject playerCamera;
    public UnityEngine.GameObject uiCamera;
    public UnityEngine.GameObject bossBattleController;
    private UnityEngine.Color fadeColour = UnityEngine.Color.black;
    private float tAlpha = 1f;
    /// <summary>
    /// Allows only one speed-up: cleared by the first click or touch, or by Action4, so input is
    /// ignored after that.
    /// </summary>
    private bool skip = true;
    #endregion

    #region Enum
    public enum SlowMotionType {
        none = 0,
        enable = 1,
    }
    #endregion Enum

    #region Private Methods
    private void Start() {
        // A 1x1 texture is enough because OnGUI stretches it full-screen; only its alpha changes,
        // set in Update from fadeCurve.
        aTexture = new UnityEngine.Texture2D(1, 1, UnityEngine.TextureFormat.ARGB32, false);
        aTexture.SetPixel(0, 0, fadeColour);
        aTexture.Apply();
        CameraForSequence.enabled = true;
        StartCoroutine(Action1());
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so slow motion and the speed-up both change these delays.
    /// At a time scale of 1 the chain lasts 0 + 2 + 0.85 + 2.5 + 0.1 = 5.45 seconds.
    /// </summary>
    private System.Collections.IEnumerator Action1() {
        float delay = 0f;
        yield return new UnityEngine.WaitForSeconds(delay);
        playerAnimator.SendMessage("PlayAnimation", 1);
        StartCoroutine(Action2());
    }

    private System.Collections.IEnumerator Action2() {
        float delay = 2f;
        yield return new UnityEngine.WaitForSeconds(delay);
        playerAnimator.SendMessage("PlayAnimation", 10);
        StartCoroutine(Action3());
    }

    private System.Collections.IEnumerator Action3() {
        float delay = 0.85f;
        yield return new UnityEngine.WaitForSeconds(delay);
        flashTransformation.SetActive(true);
        bossBattleController.SendMessage("OnSirenixTransformationEvent");
        soundMediator.SendMessage("PlaySoundSFX", "Transformation");
        StartCoroutine(Action4());
    }

    private System.Collections.IEnumerator Action4() {
        float delay = 2.5f;
        yield return new UnityEngine.WaitForSeconds(delay);
        skip = false;
        // Resets the time scale that the slow-motion curve or the speed-up may have changed.
        UnityEngine.Time.timeScale = 1f;
        player.enabled = false;
        bossBattleController.SendMessage("OnCutSceneEndEvent");
        playerCamera.GetComponent<UnityEngine.Camera>().enabled = true;
        uiCamera.GetComponent<UnityEngine.Camera>().enabled = true;
        StartCoroutine(Action5());
    }

    private System.Collections.IEnumerator Action5() {
        float delay = 0.1f;
        yield return new UnityEngine.WaitForSeconds(delay);
        gameObject.SetActive(false);
    }

    private void Update() {
        time = UnityEngine.Time.time - timeOffset;
        // Compares the enum's name, so the curve runs only when slowMotion is enable.
        if (slowMotion.ToString() == "enable") {
            UnityEngine.Time.timeScale = slowMotionCurve.Evaluate(time);
        }
        if ((object)fadeCurve != null) {
            tAlpha = fadeCurve.Evaluate(time);
            aTexture.SetPixel(0, 0, new UnityEngine.Color(fadeColour.r, fadeColour.g, fadeColour.b, tAlpha));
            aTexture.Apply();
        }
        if (skip) {
            if (UnityEngine.Input.GetMouseButton(0) || UnityEngine.Input.touchCount > 0) {
                skip = false;
                // Multiplies the current scale. With slow motion enabled, Update sets the scale
                // from the curve again on the next frame. For example, a curve value of 0.5 gives
                // 1.5 for this frame only.
                UnityEngine.Time.timeScale *= 3f;
            }
        }
    }

    private void OnGUI() {
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height), aTexture);
        if (timeInfo) {
            UnityEngine.GUI.color = UnityEngine.Color.red;
            // The format shows at most one decimal place, so 3.14 shows as "3.1" and 2.0 as "2".
            UnityEngine.GUI.Label(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 100, UnityEngine.Screen.height - 40, 300f, 40f), "Time: " + string.Format("{0:0.#}", time));
        }
    }
    #endregion
}

public class AMMSettings {
    #region Fields
    public const string VERSION_NUMBER = "1.4";
    #endregion Fields
}

#endregion
