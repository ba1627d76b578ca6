/*
 * Turns finger motion events from the gesture library into directional swipe callbacks and handles
 * taps as tap or double-tap messages to the touched object. OnEnable subscribes to the detectors
 * on this object. OnFingerMotionDistanceEvent measures movement since the last accepted point,
 * GetSwipeDirection classifies it, and ProceedDirection fires the matching actions unless that
 * direction is blocked. Update advances the cooldown timers that gate swipes and the double-tap
 * window. In debug mode it also places finger icons, and OnGUI draws touch and cluster details.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BloomixQuest.Scene;
using BloomixQuest.App;
using CytaVan;
using CytaVan.Core;
using BloomixQuest.Domain.Game.UI;

[RequireComponent(typeof(ScreenRaycaster))]
[RequireComponent(typeof(FingerHoverDetector))]
[RequireComponent(typeof(FingerDownDetector))]
[RequireComponent(typeof(FingerUpDetector))]
public class InputController : MonoBehaviour 
{
	public Action OnSwipeUp;
	public Action OnSwipeDown;
	public Action OnSwipeLeft;
	public Action OnSwipeRight;
	public Action OnSwipeHorizontal;

	public FingerEventDetector<FingerUpEvent>.FingerEventHandler _OnFingerUp;
	public FingerEventDetector<FingerHoverEvent>.FingerEventHandler _OnFingerHover;
	
	[SerializeField]
	private float fSensitivity = 30f;
	private bool _isSwipeUpBlocked;
	private bool _isSwipeDownBlocked;
	private bool _isSwipeRightBlocked;
	private bool _isSwipeLeftBlocked;
	/// <summary>
	/// Swipes and taps both start blocked. Swipes stay blocked until SwipeBlocked is set to false,
	/// because ApplyInputModel only changes taps and the four directional flags.
	/// </summary>
	private bool _isSwipeBlocked = true;
	private bool _isTapBlocked = true;
	private Vector2 oldFingerPosition = Vector2.zero;
	/// <summary>
	/// Counts taps that land within doubleTapeDeltaTime of each other; OnTap resets it to 1 when
	/// the window has passed.
	/// </summary>
	private int tapCount;
	
	[SerializeField]
	private float swipeMinSpeed= 3;

	[SerializeField]
	private float minTimeBeforeSwipe;
	/// <summary>
	/// Cooldown for left and right swipes. It runs apart from currentSwipe2Time, so an up or down
	/// swipe does not delay a horizontal one.
	/// </summary>
	private float currentSwipe1Time;
	/// <summary>
	/// Cooldown for up and down swipes. Both timers count up in Update and go back to 0 when a
	/// swipe of their kind is accepted.
	/// </summary>
	private float currentSwipe2Time;
	
	[SerializeField]
	private float doubleTapeDeltaTime = 0.2f;
	/// <summary>
	/// Time since the last tap. It grows in Update only while swipes are not blocked.
	/// </summary>
	private float doubleTapTime;
	
	[SerializeField]
	private float upDownSwipeMinDistance = 18;


	private string debugString = "OnGesture direction = None";

	/// <summary>
	/// Screen-space areas where OnTap ignores taps, checked against the tap position.
	/// </summary>
	public List<Rect> ignoredRect = new List<Rect>();

	/// <summary>
	/// -1 means fewer than two touches. Update sets it and OnGUI only shows it when it is
	/// non-negative.
	/// </summary>
	private float distance = -1f;

	private BloomixQuestSceneController _sceneController;

	#region Getters Setters

	public bool SwipeBlocked
	{
		get
		{
			return _isSwipeBlocked;
		}
		set
		{
			_isSwipeBlocked = value;
		}
	}
	
	public bool SwipeUpBlocked
	{
		get
		{
			return _isSwipeUpBlocked;
		}
		set
		{
			_isSwipeUpBlocked = value;
		}
	}
	
	public bool SwipeDownBlocked
	{
		get
		{
			return _isSwipeDownBlocked;
		}
		set
		{
			_isSwipeDownBlocked = value;
		}
	}
	
	public bool SwipeRightBlocked
	{
		get
		{
			return _isSwipeRightBlocked;
		}
		set
		{
			_isSwipeRightBlocked = value;
		}
	}
	
	public bool SwipeLeftBlocked
	{
		get
		{
			return _isSwipeLeftBlocked;
		}
		set
		{
			_isSwipeLeftBlocked = value;
		}
	}
	
	public bool TapBlocked
	{
		get
		{
			return _isTapBlocked;
		}
		set
		{
			_isTapBlocked = value;
		}
	}
	#endregion
	
	void Start()
	{
		// Thresholds are scaled up on wide screens. fSensitivity is a divisor, so raising it from
		// 30 to 45 lowers the minimum swipe length on a 1280-wide screen from about 42.7 to about
		// 28.4 pixels. Speed rises from 3 to 4.5 and the vertical distance from 18 to 27.
		if (Screen.width > 1024)
		{
			fSensitivity *= 1.5f;
			swipeMinSpeed *= 1.5f;
			upDownSwipeMinDistance *= 1.5f;
		}
		
		InitializeFingersDebug();
	}
	
	void OnEnable()
	{
		Subscribe();
	}
	
	void OnDisable()
	{
		Unsubscribe();
	}
	
	private void Subscribe()
	{
		// FingerMotionDetector is not in the RequireComponent list, so it is added here when
		// missing. Without it, no swipes would ever arrive.
		FingerMotionDetector motionDector = GetComponent<FingerMotionDetector>();
		if (motionDector == null)
			motionDector = gameObject.AddComponent<FingerMotionDetector>();
		motionDector.OnFingerMove += OnFingerMotionDistanceEvent;
		
		FingerHoverDetector fingerHoverDetector = GetComponent<FingerHoverDetector>();
		if (fingerHoverDetector != null) fingerHoverDetector.OnFingerHover += OnFingerHover;
		
		FingerDownDetector fingerDownDetector = GetComponent<FingerDownDetector>();
		if (fingerDownDetector != null) fingerDownDetector.OnFingerDown += OnFingerDown;
		
		FingerUpDetector fingerUpDetector = GetComponent<FingerUpDetector>();
		if (fingerUpDetector != null) fingerUpDetector.OnFingerUp += OnFingerUp;
	}
	
	private void Unsubscribe()
	{
		FingerMotionDetector motionDector = GetComponentInChildren<FingerMotionDetector>();
		if (motionDector != null)
			motionDector.OnFingerMove -= OnFingerMotionDistanceEvent;
		
		FingerHoverDetector fingerHoverDetector = GetComponent<FingerHoverDetector>();
		if (fingerHoverDetector != null) fingerHoverDetector.OnFingerHover -= OnFingerHover;
		
		FingerDownDetector fingerDownDetector = GetComponentInChildren<FingerDownDetector>();
		if (fingerDownDetector != null) fingerDownDetector.OnFingerDown -= OnFingerDown;
		
		FingerUpDetector fingerUpDetector = GetComponent<FingerUpDetector>();
		if (fingerUpDetector != null) fingerUpDetector.OnFingerUp -= OnFingerUp;
		
	}
	
	
	private void OnFingerMotionDistanceEvent(FingerMotionEvent e)
	{
		if(_isSwipeBlocked)
		{	
			return;
		}
		
		float speed = 0;

		FingerGestures.SwipeDirection SwipeDirection= FingerGestures.SwipeDirection.None;
		
		// Started sets the reference point that later Updated events measure from.
		if(e.Phase == FingerMotionPhase.Started)
		{
			debugString = string.Empty;
			oldFingerPosition = e.Position;
		}
		
		if(e.Phase == FingerMotionPhase.Updated)
		{
			Vector2 delta = Vector2.zero;
			// The delta is taken from the last accepted point, not from the previous event. Slow
			// movement therefore keeps adding up until the speed passes swipeMinSpeed.
			delta = e.Position - oldFingerPosition;
			
			speed = delta.magnitude / e.ElapsedTime;
			
			float dist = delta.magnitude;
			if(speed > swipeMinSpeed)
			{
				
				SwipeDirection = GetSwipeDirection(delta);
				bool isDone = false;
				
				
				// Vertical swipes need the cooldown and also a minimum distance. For example, with
				// the default 18, a 15-pixel fast flick upward is classified but not fired.
				if(SwipeDirection==FingerGestures.SwipeDirection.Down || SwipeDirection==FingerGestures.SwipeDirection.Up)
				{
					if(currentSwipe2Time > minTimeBeforeSwipe)
					{
						if(dist > upDownSwipeMinDistance)
						{
							ProceedDirection(SwipeDirection);
							currentSwipe2Time=0;
							isDone = true;
						}
					}
					debugString = delta + " " + SwipeDirection+" "+dist+" "+speed+" "+isDone;
				}
				
				bool isDone2 = false;
				
				// GetSwipeDirection never returns diagonals. Even if it did, ProceedDirection has
				// no case for them, so they would fire nothing.
				if(SwipeDirection==FingerGestures.SwipeDirection.Left || SwipeDirection==FingerGestures.SwipeDirection.Right || SwipeDirection == FingerGestures.SwipeDirection.UpperLeftDiagonal || SwipeDirection == FingerGestures.SwipeDirection.UpperRightDiagonal
				   || SwipeDirection == FingerGestures.SwipeDirection.LowerLeftDiagonal || SwipeDirection == FingerGestures.SwipeDirection.LowerRightDiagonal)
				{
					if(currentSwipe1Time>minTimeBeforeSwipe)
					{
						ProceedDirection(SwipeDirection);
						currentSwipe1Time=0;
						isDone2 = true;
					}
					debugString = delta + " " + SwipeDirection+" "+dist+" "+speed+" "+isDone2;
				}	
				
				// The reference point moves whenever the speed test passes, even if no swipe
				// fired. The next delta then starts from here.
				oldFingerPosition = e.Position;
			}
			
		}
		
		if(e.Phase == FingerMotionPhase.Ended)
		{
			// Clears the reference point so a stale position is not used if an Updated event
			// arrives before the next Started.
			oldFingerPosition = Vector2.zero;
		}
	}
	
	void OnGUI()
	{
		if (!isEnableDebugMode) return;
		if (!FingerGestures.Instance) return;
		
		GUILayout.BeginArea(GuiRect);
		GUILayout.BeginVertical();
		
		GUILayout.Label("Input.Touches: " + Input.touchCount );
		
		GUILayout.Label(debugString);
		GUILayout.Label("FingerGestures: "+FingerGestures.Touches.Count);
		
		foreach(var touch in FingerGestures.Touches)
		{
			GUILayout.Label(string.Format("{0} moving:{1}", touch,touch.IsMoving));
			foreach(var gesture in touch.GestureRecognizers)
			{
				GUILayout.Label(touch + ": " + gesture);
			}
		}
		
		if (distance >= 0)
			GUILayout.Label("Finger[0->1] Distance: " + distance.ToString("N0"));
		GUILayout.Space (5);
		
		GUILayout.Label("Clusters: " + FingerGestures.DefaultClusterManager.Clusters.Count + " [Pool: " + FingerGestures.DefaultClusterManager.GetClustersPool().Count + "]");
		foreach (FingerClusterManager.Cluster cluster in FingerGestures.DefaultClusterManager.Clusters)
			GUILayout.Label("  -> Cluster #" + cluster.Id + ": " + cluster.Fingers.Count + " fingers");
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	
	void Update()
	{
		if (isEnableDebugMode)
		{
			if (!FingerGestures.Instance) return;

			// Update debug info
			if (FingerGestures.Touches.Count >= 2)
				distance = Vector2.Distance(FingerGestures.Touches[0].Position, FingerGestures.Touches[1].Position);
			else
				distance = -1;

			// Update finger icons
			int i;
			// Icon i follows touch i. The icons array was sized to MaxFingers in
			// InitializeFingersDebug, which matches the number of touches.
			for (i = 0; i < FingerGestures.Touches.Count; ++i)
			{
				FingerGestures.Finger finger = FingerGestures.Touches[i];

				Rect pixelInset = icons[i].pixelInset;
				pixelInset.x = finger.Position.x - pixelInset.width / 2;
				pixelInset.y = finger.Position.y - pixelInset.height / 2;
				icons[i].pixelInset = pixelInset;
				icons[i].enabled = true;
			}

			// Hides the icons left over beyond the current touch count.
			for (; i < icons.Length; ++i)
				icons[i].enabled = false;
		}	
		
		// While swipes are blocked, the swipe cooldowns and the double-tap timer all stop
		// advancing.
		if(_isSwipeBlocked)
		{	
			return;
		}

		// In boss battles the cooldowns add GameTime's realTime each frame instead of
		// Time.deltaTime.
		if (CytaVan.MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type == LevelType.BossBattle)
		{
			currentSwipe1Time += DonDestroyMonoSingleton<GameTime>.Instance.realTime;
			currentSwipe2Time += DonDestroyMonoSingleton<GameTime>.Instance.realTime;
		}
		else
		{
			currentSwipe1Time += Time.deltaTime;
			currentSwipe2Time += Time.deltaTime;
		}
		
		doubleTapTime += DonDestroyMonoSingleton<GameTime>.Instance.realTime;
	}
	
	/// <summary>
	/// Up and Down fire their own actions. Left and Right also fire OnSwipeHorizontal. A blocked
	/// direction returns before any callback runs.
	/// </summary>
	private void ProceedDirection(FingerGestures.SwipeDirection direction)
	{
		switch (direction)
		{
		case  FingerGestures.SwipeDirection.Down:
			
			if(_isSwipeDownBlocked)
			{
				return;
			}
			
			if( null != OnSwipeDown ) OnSwipeDown();
						
			break;
		case  FingerGestures.SwipeDirection.Up:
			
			if(_isSwipeUpBlocked)
			{
				return;
			}
			
			if( null != OnSwipeUp ) OnSwipeUp();
			
			break;		
		case  FingerGestures.SwipeDirection.Left:
			
			if(_isSwipeLeftBlocked)
			{
				return;
			}
			
			if( null != OnSwipeLeft) OnSwipeLeft();
			if( null != OnSwipeHorizontal) OnSwipeHorizontal();
										
			break;
		case  FingerGestures.SwipeDirection.Right:
								
			if(_isSwipeRightBlocked)
			{
				return;
			}
			
			if( null != OnSwipeRight) OnSwipeRight();
			if( null != OnSwipeHorizontal) OnSwipeHorizontal();
										
			break;	
		}	
	}
	
	/// <summary>
	/// Each flag in InputConstrains means allowed, so it is inverted into the matching blocked
	/// flag. The global swipe block is left unchanged.
	/// </summary>
	public void ApplyInputModel(InputConstrains state) {

		_isSwipeDownBlocked = !state.SwipeDown;
		_isSwipeUpBlocked = !state.SwipeUp;
		_isSwipeLeftBlocked = !state.SwipeLeft;
		_isSwipeRightBlocked = !state.SwipeRight;
		_isTapBlocked = !state.Tap;		
	}

	private void OnFingerHover(FingerHoverEvent e) {
		
	}
	
	private void OnFingerDown(FingerDownEvent e) {
	}
	
	private void OnFingerUp(FingerUpEvent e) {
	}
	
	private void OnTap(TapGesture e) {
		// The tap block and the ignored areas are checked before the tap is counted, so taps
		// filtered here do not reset the double-tap window.
		if(_isTapBlocked)
		{
			return;
		}
		
		for(int i=0;i<ignoredRect.Count;i++)
		{
			if(ignoredRect[i].Contains(e.Position))
			{
				return;
			}
		}
		
		// do we have a double-tap?
		if (doubleTapTime < doubleTapeDeltaTime)
			tapCount++;
		else
			tapCount = 1;
		// Resets the window on every tap that gets counted. Taps at 0 s, 0.15 s and 0.3 s give
		// counts of 1, 2 and 3, because each gap is under 0.2 s. The second and third taps both
		// send OnDoubleTap.
		doubleTapTime = 0;
		
		if(tapCount == 1)
		{
			// is the tap on a non-GUI collider?
			if (e.Selection != null)
				e.Selection.SendMessage("OnTap", e, SendMessageOptions.DontRequireReceiver);
		}
		else 
		{
			if (e.Selection != null)
				e.Selection.SendMessage("OnDoubleTap", e, SendMessageOptions.DontRequireReceiver);
		}	
		
		OpenDebugConsole(e.Position);
	}
	
	/// <summary>
	/// Classifies the delta by its slope y/x. The threshold is Screen.width / fSensitivity, for
	/// example 720/30 = 24 pixels. A delta of (10, 40) is about 41 long with slope 4, so it is Up.
	/// A delta of (40, 10) has slope 0.25, so it is Right.
	/// </summary>
	private FingerGestures.SwipeDirection GetSwipeDirection(Vector2 delta) {
		float x = delta.x;
		float y = delta.y;
		
		float angle = y / x;
		float distance =  Mathf.Sqrt(Mathf.Pow(delta.y, 2) + Mathf.Pow(delta.x, 2));
		
		// Filtering out short deltas here also rules out the zero vector. A delta of (0, 0) would
		// otherwise give a NaN slope.
		if(distance <= Screen.width /fSensitivity)
		{
			return FingerGestures.SwipeDirection.None;
		}
		
		// When x is 0, y/x is positive or negative infinity, so straight up or down still passes
		// these tests. An exact 45° delta, with slope 1 or -1, matches none of the tests and
		// returns None.
		if (x >=0 && y >0 && angle > 1)
		{
			return FingerGestures.SwipeDirection.Up;
		}
		
		if (x <=0 && y >0 && angle < -1)
		{
			return FingerGestures.SwipeDirection.Up;
		}
		if (x >0 && y >=0 && angle<1 && angle>=0)
		{
			return FingerGestures.SwipeDirection.Right;
		}
		if (x >0 && y <=0 && angle>-1 && angle <=0)
		{
			return FingerGestures.SwipeDirection.Right;
		}
		
		if (x <0 && y >=0 && angle>-1 && angle <=0)
		{
			return FingerGestures.SwipeDirection.Left;
		}
		if (x <0 && y <=0 && angle >=0 && angle<1)
		{
			return FingerGestures.SwipeDirection.Left;
		}
		
		if (x >=0 && y <0 && angle < -1)
		{
			return FingerGestures.SwipeDirection.Down;
		}
		if (x <=0 && y <0 && angle >1)
		{
			return FingerGestures.SwipeDirection.Down;
		}
		
		return FingerGestures.SwipeDirection.None;
	}

	public bool IsEnableDebugMode
	{
		get
		{
			return isEnableDebugMode;
		}
	}

	#region EDITOR INSPECTOR
	[SerializeField]
	private UnityEngine.GUITexture FingerIcon;
	private Rect GuiRect;

	private UnityEngine.GUITexture[] icons;

	[SerializeField]
	private bool isEnableDebugMode;
	#endregion EDITOR INSPECTOR

	#region EDITOR
	void InitializeFingersDebug()
	{
		// The debug panel is anchored at 60% of the screen width and height, with a fixed size of
		// 370 by 400.
		GuiRect = new Rect(Screen.width * 0.6f, Screen.height * 0.6f, 370, 400);
		
		// This runs from Start even when debug mode is off. Without a FingerGestures instance,
		// disabling the component stops Update and OnGUI, and OnDisable drops the event
		// subscriptions.
		if (!FingerGestures.Instance)

		{
			Debug.LogError("FG instance not present");
			this.enabled = false;

			return;
		}
		
		icons = new GUITexture[FingerGestures.Instance.MaxFingers];
		for (int i = 0; i < icons.Length; ++i)

		{
			// Each finger gets a hidden copy of FingerIcon parented to this object. The template
			// itself is then hidden so only the copies are shown.
			var icon = Instantiate(FingerIcon) as GUITexture;

			icon.transform.parent = transform;
			icon.enabled = false;

			icons[i] = icon;
		}
		
		FingerIcon.enabled = false;
	}
	#endregion EDITOR
	
	#region DOUBLE TAP IGNORE
	private void OpenDebugConsole(Vector2 tapPosition) {
	}
	#endregion DOUBLE TAP IGNORE

}
