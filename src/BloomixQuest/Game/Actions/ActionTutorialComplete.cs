/*
 * Ends the tutorial: tells the campaign HUD the level finished, stores 1 in PlayerPrefs under the
 * name of type ch_01_lvl_00, and clears the tutorial flag.
 */
using CytaVan.Core;
using UnityEngine;
using BloomixQuest.App;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Game;
using BloomixQuest.Game.Tutorial; 

namespace BloomixQuest.Game.Actions
{
	public class ActionTutorialComplete : MonoBehaviour, IAction
	{
		public void ActionLogic()
		{
			FindObjectOfType<BloomixQuest.UI.Game.CampaignHUDController>().OnFinishLevel();
            PlayerPrefs.SetInt(typeof(ch_01_lvl_00).Name, 1);
            TutorialManager.IsTutorial = false;
		}
	}
}
