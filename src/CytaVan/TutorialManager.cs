/*
 * Holds tutorial state and input rules. EnableTutorial switches the level into tutorial mode once
 * and reports the start to analytics. ApplyInputModel maps a TutorialState onto the input
 * controller's block flags. OnCollide counts hits, sets isBack, sends the player to lane 1 and
 * then notifies CollideEvent listeners.
 */
using System;
using CytaVan;
using UnityEngine;

/// <summary>
/// Tutoral predicate .
/// Tutoral state will be manage from here
/// </summary>
namespace CytaVan
{
    [Serializable]
    public class TutorialState
    {
        /// <summary>
        /// Each flag here is negated when copied into the input controller's corresponding Blocked
        /// flag.
        /// </summary>
        public bool SwipeUp;
        public bool SwipeDown;
        public bool SwipeRight;
        public bool SwipeLeft;
        public bool TapBlocked;
    }

    public class TutorialManager : MonoSingleton<TutorialManager>
    {
        [HideInInspector] public float _passedTimeTrigger;
        [HideInInspector] public Vector3 positionRollBack;
        [HideInInspector] public Quaternion rotateTrigger;
        public bool isPuzzle;
        public bool isFly;
        public bool isBack;
        private int _collideCount;

        public int CollideCount
        {
            get { return _collideCount; }
        }

        public void EnableTutorial()
        {
            // Returns early when tutorial mode is already on, so the analytics start event and the
            // speed reset happen once per activation.
            if(LevelSettings.Instance.isTutorial)
                return;

            LevelSettings.Instance.isTutorial = true;
            GameAnalytics.Instance.TrackStartTutorial();
            // Collision speed is zeroed for the tutorial.
            LevelSettings.Instance.CollideSpeed = 0;
        }

        public void DisableTutorial()
        {
        }

        public Action CollideEvent;

        public void OnCollide()
        {
            _collideCount++;

            // Set through the singleton instance rather than through this object.
            TutorialManager.Instance.isBack = true;
            // Moves the player to lane 1 after every collision.
            CommonFacade.Instance.View.PlayerController.SetDirectTrack(1);
            // Listeners run after the counter and the lane change.
            if (CollideEvent != null)
                CollideEvent();
        }


        public void ApplyInputModel(TutorialState state)
        {
            CommonFacade.Instance.View.InputController.SwipeDownBlocked = !state.SwipeDown;
            CommonFacade.Instance.View.InputController.SwipeUpBlocked = !state.SwipeUp;
            CommonFacade.Instance.View.InputController.SwipeLeftBlocked = !state.SwipeLeft;
            CommonFacade.Instance.View.InputController.SwipeRightBlocked = !state.SwipeRight;
            CommonFacade.Instance.View.InputController.TapBlocked = !state.TapBlocked;
        }
    }
}
