using System;
using CytaVan.Core;
using UnityEngine;

namespace BloomixQuest.Game.Tutorial
{
	/// <summary>
	/// Tutorial level state shared by its steps: the checkpoint a collision rolls the runner back to,
	/// the input each step allows, and the collision event the open prompt listens to. It lives in
	/// the tutorial scene, so every run of the tutorial starts with fresh state.
	/// </summary>
	public class TutorialManager : MonoSingleton<TutorialManager>
	{
		/// <summary>
		/// True while the tutorial level runs: obstacles and puzzle walls then cost no crystals and
		/// send the runner back instead. Cleared when the tutorial completes or its scene closes.
		/// </summary>
		public static bool IsTutorial;

		/// <summary>
		/// Added to the point the tap hand is aimed at, to move the hand sprite from its pivot onto
		/// its fingertip; set for the hand art in use.
		/// </summary>
		public static Vector3 HelperHandOffset = Vector3.zero;

		/// <summary>
		/// Saved by ActionTutorialSavePlayerPosition; the steps pin the runner to this spline time
		/// while isBack is set.
		/// </summary>
		[HideInInspector] public float _passedTimeTrigger;
		[HideInInspector] public Vector3 positionRollBack;
		[HideInInspector] public Quaternion rotateTrigger;
		public bool isBack;
		public bool isPuzzle;
		public bool isFly;

		/// <summary>
		/// Fired after a collision has flagged the rollback, so the open prompt can hide and
		/// unsubscribe.
		/// </summary>
		public event Action CollideEvent;

		private int _collideCount;

		public int CollideCount
		{
			get { return _collideCount; }
		}

		protected override void OnCreate()
		{
			IsTutorial = true;
		}

		/// <summary>
		/// A hit in the tutorial: counts it, starts the rollback to the saved checkpoint, puts the
		/// runner on the middle track, then tells the listeners.
		/// </summary>
		public void OnCollide()
		{
			_collideCount++;
			isBack = true;
			CommonFacade.Instance.View.PlayerController.SetDirectTrack(1);
			if (CollideEvent != null)
			{
				CollideEvent();
			}
		}

		/// <summary>
		/// The swipe flags allow a swipe; TapBlocked, as ActionSetTutorialStates reads it, allows taps.
		/// </summary>
		public void ApplyInputModel(TutorialState state)
		{
			InputConstrains constrains = new InputConstrains(false);
			constrains.SwipeUp = state.SwipeUp;
			constrains.SwipeDown = state.SwipeDown;
			constrains.SwipeLeft = state.SwipeLeft;
			constrains.SwipeRight = state.SwipeRight;
			constrains.Tap = state.TapBlocked;
			CommonFacade.Instance.View.InputController.ApplyInputModel(constrains);
		}
	}
}
