/*
 * Binds the EndlessLevel01 scene to an endless-mode controller whose OnLoaded only calls the base.
 */
using CytaVan.Scene;

namespace BloomixQuest.Scene.Game
{
	[SceneName("EndlessLevel01")]
	public class EndlessLevel01 : EndlessBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}
	}
}
