/*
 * Counts a quest item pickup for weekly missions on every level type. Outside boss battles it also
 * tells the campaign HUD found in the scene that a quest object was collected.
 */
using UnityEngine;
using CytaVan.Core;
using BloomixQuest.App;
namespace BloomixQuest.Game.Actions
{
	public class ActionCollectQuestObject : MonoBehaviour, IAction
	{
		public void ActionLogic()
		{
            BloomixQuest.WeeklyMissions.WeeklyMissionsManager.Instance.QuestItemPickUp();
            
            if (MonoSingleton<AppController>.Instance.GetCurrentGameLevel().Type == BloomixQuest.Domain.Game.UI.LevelType.BossBattle)
                return;
			
            FindObjectOfType<BloomixQuest.UI.Game.CampaignHUDController>().OnQuestObjectCollected();
		}
	}
}
