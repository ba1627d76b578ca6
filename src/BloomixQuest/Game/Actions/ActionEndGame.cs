/*
 * Finishes the level through the scene's CampaignHUDController when this action fires.
 */
using BloomixQuest.UI;
using BloomixQuest.UI.Game;
using UnityEngine;

namespace BloomixQuest.Game.Actions
{
    public class ActionEndGame : MonoBehaviour, IAction
    {
        public void ActionLogic()
        {
			FindObjectOfType<CampaignHUDController>().OnFinishLevel();
        }
    }
}
