/*
 * Fills the menu's ribbon labels from the mission setting and routes menu buttons either to
 * windows or to scene loads. Awake looks up the scene controller and registers this view with the
 * window manager. The settings, store and weekly missions buttons open their panels through the
 * window manager, and settings and missions also switch the interior display. Play loads the map
 * scene. Endless mode first writes the mission type into the shared app model and then loads the
 * endless equip scene.
 */
using System;
using BloomixQuest.UI.Shops;
using BloomixQuest.UI.Settings;
using UnityEngine;
using BloomixQuest.Scene.Game;
using BloomixQuest.App;
using BloomixQuest.Scene;
using CytaVan.Core;
using CytaVan.UI;
using BloomixQuest.UI.WeeklyMissions;
using BloomixQuest.UI.EndlessMode;
using BloomixQuest.UI.MenuHud;
using BloomixQuest.Domain.App;
using BloomixQuest.Domain.App.Settings;
using BloomixQuest.Configuration;

namespace BloomixQuest.UI.MainMenu{
public class MainMenuView : CytaVan.UI.UIView
{
    [SerializeField]
    private ShopGameController _shopGame;

    [SerializeField]
    private SettingsPanelController _settings;

    [SerializeField]
    private PanelWeeklyMissionsController _weeklyMissions;

    [SerializeField]
    private EndlessModeController _endlessMode;

    [SerializeField]
    private MenuHudController _menuHud;

    [SerializeField]
	private TextMesh _ribonLbl;

    [SerializeField]
    private TextMesh _ribonLblShadow;

    private MainSceneController mainSceneController;

	protected override void OnApplyModel(object model)
	{
		base.OnApplyModel(model);

        // Models of other types get only the base handling.
        if(model is MissionSetting)
        {
            MissionSetting setting = model as MissionSetting;
			TextMesh ribonText = _ribonLbl;
			// The ribbon shows the "part_1" name for Bloom and "part_2" otherwise (chapter 4 switches to Flora);
			// the shadow label gets the same text.
			string value = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey(setting.Character.Type == CharacterType.Bloom ? "part_1_name_text" : "part_2_name_text");
			_ribonLblShadow.text = value;
			ribonText.text = value;
        }


	}

	void Awake()
	{
        // The as cast yields null when the scene controller found is not a MainSceneController,
        // and the field then stays null.
        mainSceneController = FindObjectOfType<BloomixQuestSceneController>() as MainSceneController;
        WindowManager.Instance.OpenWindow(this);
	}

    private void OnBtnSettings()
    {
        WindowManager.Instance.OpenWindow(_settings.View);
        FindObjectOfType<MenuInterriorGUIView>().ShowInterrior(true, false);
    }

    private void OnBtnStore()
    {
        WindowManager.Instance.OpenWindow(_shopGame.View);
    }
    
    private void OnBtnWeeklyMissions()
    {
        // The HUD title is set before the missions window opens.
        _menuHud.SetupMenuHUD("mission_goals");
        WindowManager.Instance.OpenWindow(_weeklyMissions.View);
        FindObjectOfType<MenuInterriorGUIView>().ShowInterrior(true, false);
    }

    private void OnBtnPlay()
    {
        SceneLoader.LoadScene<MapSceneController>(true);
    }

    private void OnBtnEndless()
    {
        AppModel appModel = MonoSingleton<AppController>.Instance.Model;
        // The mission type goes into the shared app model before the load call, so it is already
        // in place when the next scene starts.
        appModel.MissionSetting.Mission = typeof(EndlessLevel01);
        SceneLoader.LoadScene(typeof(EndlessEquipSceneController), true, false, false);
    }
}
}
