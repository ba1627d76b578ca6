/*
 * Sets up the main menu scene each time its controller is enabled. It shows the room interior and
 * gives the player the transformation stored in the app model's mission setting. It then turns the
 * player to 180 degrees about the vertical axis and starts the showroom animation. Finally it
 * passes the mission setting to the view and asks the weekly missions manager to generate
 * missions.
 */
using System;
using BloomixQuest.Scene;
using UnityEngine;
using BloomixQuest.App;
using BloomixQuest.UI.MainMenu;
using BloomixQuest.Scene.Game;
using BloomixQuest.WeeklyMissions;
using CytaVan.Core;

namespace BloomixQuest.UI.MainMenu{
public class MainMenuController : CytaVan.UI.UIController<MainMenuView>, CytaVan.Domain.Observer.IObserver
{
    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void _OnEnable()
    {
        base._OnEnable();
        FindObjectOfType<MenuInterriorGUIView>().ShowInterrior();
        // These lookups depend on the objects being present in the loaded scene; FindObjectOfType
        // returns null when no match is found.
        PlayerBuilder player = FindObjectOfType<PlayerBuilder>();
        player.SetTransformation(MonoSingleton<AppController>.Instance.Model.MissionSetting.Transformation.Type);
		// The angles are set outright rather than added, so repeated enables leave the player at
		// the same 180 degree turn.
		player.transform.localEulerAngles = Vector3.up * 180;
        FindObjectOfType<PlayerAnimatorController>().PlayAnimation(PlayerAnimation.ShowroomTrigger, false);        
        View.ApplyModel(MonoSingleton<AppController>.Instance.Model.MissionSetting);
        DonDestroyMonoSingleton<WeeklyMissionsManager>.Instance.GenerateNewMissions(true);
    }

    protected override void OnReleaseResource()
    {
        base.OnReleaseResource();
    }

    

    #region IObserver implementation

    public void OnObjectChanged(object observable)
    {

    }

    #endregion

}
}
