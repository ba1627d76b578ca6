/*
 * Controller for the in-game endless panel: it starts hidden, forwards models to its view, and
 * turns the view's pause event into a pause call on the endless HUD controller, which it finds
 * lazily through the scene's GameController.
 */
using UnityEngine;

using CytaVan.UI;

namespace BloomixQuest.UI.Game.Endless
{
    public class EndlessPanelInGameController : UIController<EndlessPanelInGameView>
    {
		EndlessHUDController _controller;

        protected override void OnCreate ()
        {
            base.OnCreate ();
            
            // Deactivated on creation, so the panel stays hidden until something activates it.
            gameObject.SetActive (false);
        }
        
        protected override void _OnEnable ()
        {
			View.OnPauseGameEvent += OnBtnPauseGame;
        }

        protected override void _OnDisable ()
        {
			View.OnPauseGameEvent -= OnBtnPauseGame;
        }

        public void ApplyModel(EndlessRunnerModel model)
        {
            ((EndlessPanelInGameView)View).ApplyModel (model);
        }

		void OnBtnPauseGame()
		{
			if(_controller == null)
				_controller = GameObject.FindObjectOfType<GameController>().View.EndlessHUDController;
			
			// The pause call is skipped when the GameController has no endless HUD controller.
			if(_controller != null)
				_controller.OnBtnPauseGame();
		}
    }
}
