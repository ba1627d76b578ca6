/*
 * Shows the menu HUD configured for the endless race while this screen is enabled, and hides that
 * HUD when it is disabled. The simple play button records EndlessLevel01 as the mission type, then
 * loads the endless equip scene.
 */
using CytaVan.Core;
using CytaVan.UI;
using BloomixQuest.App;
using BloomixQuest.Domain.App;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Game;
using BloomixQuest.UI.MenuHud;
using UnityEngine;

namespace BloomixQuest.UI.EndlessMode
{
		public class EndlessModeView : UIView
		{
				[SerializeField]
				private MenuHudController _menuHudController;

				private void OnEnable()
				{
						_menuHudController.SetupMenuHUD("endless_race");
				}

				private void OnDisable()
				{
						_menuHudController.HideMenuHUD();
				}

				private void OnBtnPlaySimple()
				{
						var appMdl = MonoSingleton<AppController>.Instance.Model;
						appMdl.MissionSetting.Mission = typeof(EndlessLevel01);
						SceneLoader.LoadScene(typeof(EndlessEquipSceneController), false, false, false, false);
				}

				private void OnBtnPlayChallenge()
				{
				}
		}
}
