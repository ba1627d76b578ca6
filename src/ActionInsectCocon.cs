/*
 * Poisons the player for five seconds. Speed is halved over 0.4 s while a poison effect plays. A
 * timer then stops the effect, restores the speed captured at the start, and finally sets the
 * level's initial speed.
 */
using UnityEngine;
using CytaVan;

public class ActionInsectCocon : MonoBehaviour, IAction
{
    public void ActionLogic()
    {
        var player = CommonFacade.Instance.View.PlayerController;
        var playerSplineAnimtor = player.View.PlayerSplineAnimator;

        var normalSpeed = playerSplineAnimtor.Speed;
        player.View.PlayerSplineAnimator.DecreaseSpeed(normalSpeed/2f, 0.4f);
        player.View.Builder.EPoison.Play();
        HOTweenUtility.TweenTimer(5f, 1, delegate()
        {
            player.View.Builder.EPoison.Stop(1f);
            playerSplineAnimtor.IncreaseSpeed(normalSpeed, 0.4f,null, () => 
            {
                playerSplineAnimtor.Speed = LevelSettings.Instance.PLAYER_INITIAL_SPEED;
            });
        });
    }
}
