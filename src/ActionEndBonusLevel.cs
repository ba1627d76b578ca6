using BloomixQuest.UI.Game;	
using BloomixQuest.Game;
using CytaVan.Core;
using UnityEngine;

/// <summary>
/// Action to end bonus level
/// </summary>
public class ActionEndBonusLevel : MonoBehaviour, IAction
{
	public void ActionLogic()
	{
		// Ends bonus mode on the persistent BonusLevelController.
		DonDestroyMonoSingleton<BonusLevelController>.Instance.EndBonusMode();
	}
}
