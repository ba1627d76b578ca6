/*
 * Slows the player on contact with an insect cocon, playing a poison effect until speed is
 * restored after five seconds.
 */
using BloomixQuest.UI.Game;
using UnityEngine;
using BloomixQuest.Constants;

namespace BloomixQuest.Game.Actions
{
	/// <summary>
	/// Obstacle for cocons with monster insects
	/// slow down player
	/// </summary>
	public class ActionInsectCocon : MonoBehaviour, IAction{
		public void ActionLogic()
		{
			PlayerController _player = CommonFacade.Instance.View.PlayerController;
			PlayerSplineAnimator _playerSplineAnimtor = _player.View.PlayerSplineAnimator;
			float normalSpeed = _playerSplineAnimtor.Speed;

			// The speed is captured at contact and half of it is passed to DecreaseSpeed. After
			// the 5-second timer the effect stops, the speed rises back to the captured value and
			// then snaps to PLAYER_INITIAL_SPEED.
			_player.View.PlayerSplineAnimator.DecreaseSpeed(normalSpeed / 2, 0.4f);

			_player.View.Builder.EPoison.Play();
			//Start cocon event
			HOTweenUtility.TweenTimer(5f, 1, ()=> {
				_player.View.Builder.EPoison.Stop(1f);
				_playerSplineAnimtor.IncreaseSpeed(normalSpeed, 0.4f, null, ()=> {
					_playerSplineAnimtor.Speed = PlayerParams.PLAYER_INITIAL_SPEED;
				});
			});
		}			
	}
}
