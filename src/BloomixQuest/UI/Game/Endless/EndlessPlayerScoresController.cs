/*
 * Controller that only passes models to its scores view, which ignores anything that is not an
 * EndlessRunnerModel.
 */
using UnityEngine;

using CytaVan.UI;


namespace BloomixQuest.UI.Game.Endless
{
	public class EndlessPlayerScoresController : UIController<EndlessPlayerScoresView>
    {
		public void ApplyModel(object model)
		{
			((EndlessPlayerScoresView)View).ApplyModel(model);
		}
	}
}
