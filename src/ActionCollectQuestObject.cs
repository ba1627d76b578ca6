/*
 * Records a quest item pickup for daily missions and, outside boss battle levels, tells the game
 * controller that a quest object was collected.
 */
using UnityEngine;
using CytaVan.Core.DailyMission;

public class ActionCollectQuestObject : MonoBehaviour, IAction
{
	#region IAction implementation
	public void ActionLogic ()
	{
		MissionManager.Instance.QuestItemPickUp ();

		if (LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
			return;

		GameFacade.Instance.Controller.OnQuestObjectCollected ();
	}
	#endregion
}
