/*
 * Controller that forwards any model to its level task view.
 */
using UnityEngine;

using CytaVan.UI;


namespace BloomixQuest.UI.Game
{
	public class LevelTaskController : UIController<LevelTaskView>
    {
		public void ApplyModel(object model)
		{
			((LevelTaskView)View).ApplyModel(model);
		}
	}
}
