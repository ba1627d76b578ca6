/*
 * Moves a tutorial pointer along a spline in puzzle-camera space and mirrors its position onto the
 * HUD's PointerHand through the UI camera. The first OnEnable only finds the HUD controller. Later
 * enables play the "Puzzle" clip, make the hand opaque, and after 0.3 s show it and start the
 * animator. Update advances normalized time and pauses timePause seconds after each lap. Once the
 * dragging object's position is above zero, the hand is hidden. OnDisable hides the hand and
 * returns to the spline start.
 */
using BloomixQuest.UI.Game;
using UnityEngine;
using CytaVan;

public class HandAnimator : MonoBehaviour
{
	[SerializeField]
	private Camera puzzleCamera;

	[SerializeField]
	private Spline spline;

	[SerializeField]
	private WrapMode wrapMode = UnityEngine.WrapMode.Clamp;

	public WrapMode WrapMode {
		get { return wrapMode; }
		set { wrapMode = value; }
	}

	public float passedTime;
	[SerializeField]
	private float timePause = 1.0f;

	[SerializeField]
	private bool isStartAnimator;

	public bool StartAnimator {
		get { return isStartAnimator; }
	 	set { isStartAnimator = value; }
	}

	public float speed = 1.0f;
	[SerializeField]
	private DraggingObject draggingObject;
	private float positionOnSpline;

	private CampaignHUDController _hudController;
	private bool _isInited;
	
	void Init()
	{
		if(_hudController == null) {
			_hudController = FindObjectOfType<GameController>().View.CampaignHUDController;
		}

		_isInited = true;
	}

	void OnEnable()
	{
		if(!_isInited) {
			Init();
			// Returning here means the first enable never starts the hand animation.
			return;
		}

		_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation>().clip = _hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation>()["Puzzle"].clip;
		_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation>().playAutomatically = false;
		_hudController.View.PanelGameTutorial.View.PointerHand.GetComponent<Animation>().Play();

		PropertyWrapper propertyWrapper = _hudController.View.PanelGameTutorial.View.PointerHand.GetComponentInChildren<PropertyWrapper>();
		if(propertyWrapper != null) {
			propertyWrapper._tintColor.a = 1f;
		}

		HOTweenUtility.TweenTimer(0.3f, 1, () => {
			_hudController.View.PanelGameTutorial.View.PointerHand.SetActive(true);
			isStartAnimator = true;	
		});		
	}

	void OnDisable()
	{
		if(!_isInited) {
			return;
		}

		_hudController.View.PanelGameTutorial.View.PointerHand.SetActive(false);
		Vector3 startPosition = spline.GetPositionOnSpline(0);
		transform.position = startPosition;
		passedTime = 0;
	}

	void Update()
	{
		if(!isStartAnimator || !_hudController.View.PanelGameTutorial.View.PointerHand) {
			return;
		}

		// isStartAnimator stays true, so once dragging has begun the hand is hidden and made
		// transparent again every frame.
		if(draggingObject.CurrentPosition > 0) {
			_hudController.View.PanelGameTutorial.View.PointerHand.SetActive(false);
			PropertyWrapper propertyWrapper = _hudController.View.PanelGameTutorial.View.PointerHand.GetComponentInChildren<PropertyWrapper>();
			if(propertyWrapper != null) {
				propertyWrapper._tintColor.a = 0f;
			}
			return;
		}

		if(spline == null) {
			MonoLog.LogError(MonoLog.Channel.Puzzle, "TrailAnimator::Update spline is NULL");
			return;
		}

		// Time is normalized by spline length. For example, speed 1 on a spline of length 5 adds
		// 0.2 per second, so one lap takes 5 s.
		passedTime += Time.deltaTime * speed / spline.Length;

		positionOnSpline = GameUtils.WrapValue(passedTime, 0, 1, wrapMode);

		// Ending a lap resets time, stops the animator, and restarts it after timePause seconds.
		if(positionOnSpline >= 1) {
			positionOnSpline = 0;
			passedTime = 0;
			isStartAnimator = false;
			HOTweenUtility.TweenTimer(timePause, 1, () => {
				isStartAnimator = true;
			});
		}

		Vector3 startPosition = transform.position;
		// Slerp with factor 10*deltaTime eases toward the spline point. At 60 fps each frame
		// closes about a sixth of the remaining gap.
		Vector3 targetPosition = Vector3.Slerp(startPosition, spline.GetPositionOnSpline(positionOnSpline), 10 * Time.deltaTime);

		transform.position = targetPosition;

		transform.rotation = spline.GetOrientationOnSpline(positionOnSpline);

		// Viewport coordinates from the puzzle camera are re-projected through the UI camera at
		// half its far-plane depth, so the HUD hand overlays the 3D path.
		Vector2 screenPos = puzzleCamera.WorldToViewportPoint(transform.position);

		Camera puzzleUICamera = FindObjectOfType<tk2dCamera>().GetComponent<Camera>();
		Vector3 target = puzzleUICamera.ViewportToWorldPoint(new Vector3(screenPos.x, screenPos.y, puzzleUICamera.farClipPlane / 2));

		_hudController.View.PanelGameTutorial.View.PointerHand.transform.position = target;
	}
}
