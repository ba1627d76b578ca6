/*
 * Controller for the endless pause panel. It hides itself on start and forwards models to its
 * view. While enabled, it maps the view's continue and restart events to the endless HUD
 * controller, which it finds lazily through the scene's GameController on first use.
 */
using UnityEngine;

using CytaVan.UI;
using CytaVan.Core;

namespace BloomixQuest.UI.Game.Endless
{
    public class EndlessPanelPauseController : UIController<EndlessPanelPauseView>
    {
		EndlessHUDController _controller;

		protected override void _OnEnable ()
		{
			View.OnBtnContinueEvent += OnBtnResumeGame;
            View.OnBtnRestartEvent += OnBtnRestart;
        }
		
		protected override void _OnDisable ()
		{
			View.OnBtnContinueEvent -= OnBtnResumeGame;
            View.OnBtnRestartEvent -= OnBtnRestart;
        }

        protected override void OnStart ()
        {
            base.OnStart ();

            // Hidden after start until the pause flow activates it.
            gameObject.SetActive (false);
        }

        public void ApplyModel(object model)
        {
            ((EndlessPanelPauseView)View).ApplyModel (model);
        }
		
		void OnBtnResumeGame()
		{
			if(_controller == null)
				_controller = GameObject.FindObjectOfType<GameController>().View.EndlessHUDController;
			
			if(_controller != null)
				_controller.OnBtnGameContinueClick();
		}

        void OnBtnRestart()
        {
            // Both handlers share the lazy lookup, so whichever runs first fills the cache.
            if (_controller == null)
                _controller = GameObject.FindObjectOfType<GameController>().View.EndlessHUDController;

            if (_controller != null)
                _controller.OnBtnGameRestart();
        }
	}
}
