/*
 * Runs a scripted transformation cutscene on its own camera. Start caches the player's builder,
 * view and controller components, hides the witch, creates an opaque one-pixel fade overlay and
 * enables the sequence camera. It then starts Action1, and Action1 to Action8 run one after
 * another, each waiting a fixed scaled delay before its step. The steps set the mission suit and
 * the collect animator, show the black hole and the witch, remove two parts, play and apply the
 * transformation, switch to the boss-battle animator, and return control to the game. Update
 * drives slow motion, the fade alpha and a one-time tap speedup, and OnGUI draws the overlay.
 */
using UnityEngine;
using System.Collections;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.Game.UI;

public class CutScene_4_6_0 : MonoBehaviour {
    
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
    public Camera CameraForSequence;
    public GameObject soundMediator;
    public GameObject playerCustomization;
    public GameObject playerAnimator;
    private PlayerBuilder playerBuilder;
    private BloomixQuest.Game.PlayerView _view;
    private BloomixQuest.Game.PlayerController playerController;
    public GameObject pursuitMonsterMecanim;
    public GameObject gameController;
    public GameObject playerCamera;
    public GameObject playerTransformationEffect;
    public GameObject witch;
    public GameObject blackHole;
    public GameObject culonPart1;
    public GameObject culonPart2;
    private bool skip = true;

    // Use this for initialization
    void Start() {
        // All three components are taken from playerCustomization, so that object must carry
        // PlayerBuilder, PlayerView and PlayerController, or the use of _view in Action1 fails.
        playerBuilder = playerCustomization.GetComponent<PlayerBuilder>();
        _view = playerCustomization.GetComponent<BloomixQuest.Game.PlayerView>();
        playerController = playerCustomization.GetComponent<BloomixQuest.Game.PlayerController>();

        // The witch stays hidden until Action3, 2.6 scaled seconds later (0.1 + 2.0 + 0.5).
        witch.SetActive(false);
        aTexture = new Texture2D(1,1, TextureFormat.ARGB32, false);
        aTexture.SetPixel(0,0, fadeColour);
        aTexture.Apply();
        CameraForSequence.enabled = true;
        timeOffset = Time.time;


        StartCoroutine(Action1());
    }

    IEnumerator Action1() {
        float waitTime = 0.1f;
        // The delays use scaled time. At timeScale 1 the steps fire at 0.1, 2.1, 2.6, 3.4, 4.1,
        // 5.0, 5.1 and 7.1 seconds after Start.
        yield return new WaitForSeconds(waitTime);

        _view.Builder.SetSuit(AppController.Instance.Model.MissionSetting.Suit.Type);



        // This shared flag stays true from here until Action8 clears it.
        LevelSettings.Instance.IsCutSceneWork = true;
        playerBuilder.SetAnimatorController(LevelType.Collect);
        playerAnimator.SendMessage("PlayAnimation", 1);
        
        StartCoroutine(Action2());
    }
    
    IEnumerator Action2() {
        float waitTime = 2.0f;
        yield return new WaitForSeconds(waitTime);
        blackHole.SetActive(true);
        
        StartCoroutine(Action3());
    }
    
    IEnumerator Action3() {
        float waitTime = 0.5f;
        yield return new WaitForSeconds(waitTime);
        
        witch.SetActive(true);
        soundMediator.SendMessage("PlaySoundSFX", "Portal");
        
        StartCoroutine(Action4());
    }
    
    IEnumerator Action4() {
        float waitTime = 0.8f;
        yield return new WaitForSeconds(waitTime);
        
        culonPart1.SetActive(false);
        soundMediator.SendMessage("PlaySoundSFX", "take_quest_thing_00");
        
        StartCoroutine(Action5());
    }
    
    IEnumerator Action5() {
        float waitTime = 0.7f;
        yield return new WaitForSeconds(waitTime);
        
        culonPart2.SetActive(false);
        soundMediator.SendMessage("PlaySoundSFX", "take_quest_thing_00");
        // The transformation animation starts 0.9 scaled seconds before Action6 applies the new
        // form through SetTransformation.
        _view.Animator.PlayAnimation(PlayerAnimation.Transformation, false);
        
        StartCoroutine(Action6());
    }
    
    IEnumerator Action6() {
        float waitTime = 0.9f;
        yield return new WaitForSeconds(waitTime);
        
        // The PTransformation value is converted to TransformType by its underlying number, so
        // Serenix must have the same value in both enums.
        playerBuilder.SetTransformation((TransformType)Player.PTransformation.Serenix);
        playerTransformationEffect.SetActive(true);
        soundMediator.SendMessage("PlaySoundSFX", "Transformation");
        
        StartCoroutine(Action7());
    }
    
    IEnumerator Action7() {
        float waitTime = 0.1f;
        yield return new WaitForSeconds(waitTime);

        playerBuilder.SetAnimatorController(LevelType.BossBattle);
        
        StartCoroutine(Action8());
    }
    
    IEnumerator Action8() {
        float waitTime = 2f;
        yield return new WaitForSeconds(waitTime);
        // The teardown runs in this order. skip is cleared and timeScale is reset to 1. The legacy
        // Animation components and the sequence camera are then disabled, the player camera takes
        // over and the cutscene flag is cleared. Only after that are the pursuer and the game
        // controller told to resume.
        skip = false;
        Time.timeScale = 1f;
        witch.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        playerCustomization.GetComponent<Animation>().enabled = false;
        pursuitMonsterMecanim.GetComponent<Animation>().enabled = false;
        CameraForSequence.enabled = false;
        playerCamera.GetComponent<Camera>().enabled = true;
        LevelSettings.Instance.IsCutSceneWork = false;


        pursuitMonsterMecanim.SendMessage("StopCutScene");
        gameController.SendMessage("StartWaitForTap");

        // Deactivating the object stops Update and OnGUI, so the fade overlay stops drawing.
        gameObject.SetActive(false);
    }
    
    // Update is called once per frame
    void Update() {
        // timeOffset is set in Start, so the curves are evaluated against time since the cutscene
        // started.
        time = Time.time - timeOffset;
        
        // Time.time is scaled, so while the curve lowers timeScale, the time the curve is read at
        // advances more slowly too.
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
                // The tap multiplies the current timeScale, so 0.5 becomes 1.5. Clearing skip
                // means only the first tap counts.
                Time.timeScale *= 3f;
            }
        }
    }

    void OnGUI() {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), aTexture);
        
        if (timeInfo) {
            GUI.color = Color.red;
            // The format shows at most one decimal place, so 3.46 is shown as 3.5.
            GUI.Label(new Rect(Screen.width/2 - 100, Screen.height - 40, 300, 40), "Time: " + string.Format("{0:0.#}", time));
        }
    }
}
