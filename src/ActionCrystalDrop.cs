using BloomixQuest.UI.Game;
using UnityEngine;

/// <summary>
/// Simple crystal causing point
/// </summary>
public class ActionCrystalDrop : MonoBehaviour, IAction
{
	/// <summary>
	/// Number of crystals dropped each time the action fires.
	/// </summary>
	public int crystalDropCount = 5;

	public void ActionLogic()
	{
        CommonFacade.Instance.View.PlayerController.DropCrystals(crystalDropCount);
	}
}
