/*
 * Re-arms the tutorial puzzle wall: ActionLogic, unless a rollback (isBack) is active, starts the
 * player running, enables the wall's collider and resets its animation to the first frame. Update
 * holds the player at the saved spline time while isBack is set.
 */
using LeanTween = Holoville.HOTween.HOTween;


namespace BloomixQuest.Game.Actions.Tutorial
{
    using CytaVan.Core;
    using Holoville.HOTween;
    using UnityEngine;
    using BloomixQuest.Game.Tutorial;

	public class ActionTutorialPuzzle : MonoBehaviour, IAction
	{
		public GameObject puzzle;
        public GameObject puzzleWall;
        
        
        private PlayerController _player;
		
        private void OnEnable()
        {
            _player = CommonFacade.Instance.View.PlayerController;
        }

        void Update()
        {
            if (TutorialManager.Instance.isBack)
            {
                _player.View.PlayerSplineAnimator.passedTime = TutorialManager.Instance._passedTimeTrigger;
                _player.View.PlayerSplineAnimator.Speed = 0f;
            }
        } 

		public void ActionLogic ()
		{
			 if (TutorialManager.Instance.isBack)
            {
                return;
            }
			ApplyMode ();
		}

		private void ApplyMode ()
		{
            _player.Run();
            ApplyNewState();
		}
		
		private void ApplyNewState ()
		{
			puzzleWall.GetComponentInChildren<BoxCollider>().enabled  =true;
			// Play, Rewind, Sample then Stop applies the clip's time-zero pose at once and leaves
			// the animation stopped.
			puzzleWall.GetComponentInChildren<Animation>().Play("Default Take");
			puzzleWall.GetComponentInChildren<Animation>().Rewind();
			puzzleWall.GetComponentInChildren<Animation>().Sample();
			puzzleWall.GetComponentInChildren<Animation>().Stop();
		}
	}
}
