/*
 * Runs one tracing puzzle made of DraggingObject children, each of which must be pulled to the end
 * of its spline. OnEnable subscribes to the HUD puzzle callback, plays the background intro and
 * then starts the trail animators. Update counts finished draggers and, once all are done,
 * launches a fireball along the player's spline and hides the puzzle. PuzzleSuccess and Reset
 * return the trails, draggers, object and puzzle camera to their hidden starting state.
 */
using CytaVan;
using UnityEngine;
using BloomixQuest.Game;
using BloomixQuest.UI.Game;

public class Puzzle : MonoBehaviour {
	private bool isComplete;
	public bool IsComplete { get {return isComplete;} set{isComplete = value;} }

	[SerializeField] private GameObject backgroundObject;
	[SerializeField] private DraggingObject[] draggingObjects;

	private TrailAnimator[] trailsAnimator;

	[SerializeField] private bool isInitialized = false;

	[SerializeField] private PuzzleFireBall puzzleFireBall;
	private CampaignHUDController _hudController;

	[SerializeField] private string[] _animationBackground = new string[3];

	#region Update

	void Awake()
	{
		if (_hudController == null)
		{
			_hudController = FindObjectOfType<GameController>().View.CampaignHUDController;
		}
		
		isInitialized = true;

		// Children found here replace whatever was assigned in the inspector.
		draggingObjects = GetComponentsInChildren<DraggingObject>();
		trailsAnimator = GetComponentsInChildren<TrailAnimator>();
	}

	void Start()
	{
		// Reset deactivates the object, so the puzzle stays hidden until something activates it
		// again.
		Reset();
	}

	void OnEnable()
	{
		if(!isInitialized)
			return;

		_hudController.puzzleCallBack += PuzzleSuccess;

		// initialize animation names
		if(_animationBackground[0] == string.Empty)
		    InitAnimationsNames();

		// Slot 0 is the intro clip; once it has played for its length, slot 1 is cross-faded in
		// and the trails start moving.
		backgroundObject.GetComponent<Animation>().Play(_animationBackground[0]);

		StartCoroutine(GameUtils.Waiting(backgroundObject.GetComponent<Animation>()[_animationBackground[0]].length, new GameUtils.SimpleCallBack(() => {
			backgroundObject.GetComponent<Animation>().CrossFade(_animationBackground[1]);
			for(int i = 0; i < trailsAnimator.Length; i++)
            {
				if (trailsAnimator[i] != null)
					trailsAnimator[i].StartAnimator = true;
			}
		})));
	}

	void Update()
	{
		if(isComplete)
			return;

		int completedRewardCounter = 0;

		for (int i = 0; i < draggingObjects.Length; i++)
        {
			// A dragger counts as finished at 0.98 rather than 1; with three draggers at 0.99, 1.0
			// and 0.97 the count is 2 and nothing happens. An empty array makes 0 equal 0 and
			// completes at once.
			if (draggingObjects[i].CurrentPosition >= 0.98f)
			{
				completedRewardCounter++;
			}
		}
		
		if(completedRewardCounter == draggingObjects.Length)
        {
			isComplete = true;
			Vector3 positionPlayer = CommonFacade.Instance.View.PlayerController.transform.position;
			GameObject go = Instantiate<GameObject>(puzzleFireBall.gameObject);
			PuzzleFireBall pfireballPuzzle = go.GetComponent<PuzzleFireBall>();
			go.transform.position = CommonFacade.Instance.View.PlayerController.transform.position;
			
			
			// The fireball takes the player's current spline and progress on it, so it starts from
			// the player's spot.
			pfireballPuzzle.spline = CommonFacade.Instance.View.PlayerController.View.PlayerSplineAnimator.currentSpline;
			pfireballPuzzle.passedTime = CommonFacade.Instance.View.PlayerController.View.PlayerSplineAnimator.passedTime;
			// Speed is 35 divided by the spline length; a spline of length 70 gives 0.5.
			pfireballPuzzle.speed = 35 / pfireballPuzzle.spline.Length;
			pfireballPuzzle.IsActive = true;
			gameObject.SetActive(false);
			_hudController.View.PuzzleCamera.enabled = false;
		}
	}

	void PuzzleSuccess(bool isSuccess)
	{	if(!gameObject.activeSelf)
			return;

		// On success the outro in slot 2 plays before Reset and the handler unsubscribes; on
		// failure the puzzle resets at once and stays subscribed.
		if(isSuccess)
        {
			backgroundObject.GetComponent<Animation>().CrossFade(_animationBackground[2]);
			if(gameObject.activeSelf)
				StartCoroutine(GameUtils.Waiting(backgroundObject.GetComponent<Animation>()[_animationBackground[2]].length, new GameUtils.SimpleCallBack(()=>
				{Reset();})));
			_hudController.puzzleCallBack -= PuzzleSuccess;
		}
		else
        {
			Reset();
		}
	}
	#endregion

	#region Puzzle

	private void Reset () 
	{
		for(int i = 0; i < trailsAnimator.Length; i++)
		{
			if (trailsAnimator[i] != null)
			{
				trailsAnimator[i].passedTime = 0f;
				trailsAnimator[i].targetPosition = 0f;
				trailsAnimator[i].StartAnimator = false;
				trailsAnimator[i].ResetPosition();
			}
		}

		var splineTrailRenderers = gameObject.GetComponentsInChildren<SplineTrailRenderer>();
		for (int i = 0; i < splineTrailRenderers.Length; i++)
        {
			if (splineTrailRenderers[i] != null)
			{
				splineTrailRenderers[i].Clear();
			}
		}

		for (int i = 0; i < draggingObjects.Length; i++)
        {
			if (draggingObjects[i] != null)
			{
				draggingObjects[i].Reset();
			}
		}

		// Deactivating also fires each DraggingObject's OnDisable, which calls its Reset again.
		this.gameObject.SetActive(false);
        _hudController.View.PuzzleCamera.enabled = false;
	}

	#region animations

	private void InitAnimationsNames()
	{
		int i = 0;
		// Names are stored in the component's enumeration order, so slots 0, 1 and 2 hold the
		// first three states.
		foreach(AnimationState animState in backgroundObject.GetComponent<Animation>())
        {
			_animationBackground[i++] = animState.name;
        }
	}

	#endregion animations

	#endregion Puzzle

	public void ResetForTutorial ()
	{
		Reset();
	}
}
