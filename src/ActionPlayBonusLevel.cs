/*
 * Builds the bonus level through the scene's GameController each time this object is enabled;
 * ActionLogic then starts bonus mode only once per instance.
 */
using CytaVan.Core;
using BloomixQuest.Game.Triggers;
using BloomixQuest.UI;
using BloomixQuest.UI.Game;
using UnityEngine;

public class ActionPlayBonusLevel : MonoBehaviour, IAction {

	private bool _isActivated;

	private void OnEnable ()
	{
		FindObjectOfType<GameController>().CreateBonusLevel();
	}

    public void ActionLogic()
    {
		if (_isActivated)
			return;
		
		_isActivated = true;
		DonDestroyMonoSingleton<BonusLevelController>.Instance.StartBonusMode();
	}
}
