/*
 * When Unity runs Start, it finds a MenuInterriorGUIView in the loaded scene and calls
 * ShowInterrior on it.
 */
using CytaVan.Scene;

namespace BloomixQuest.Scene
{
	[SceneName("EndlessEquipScene")]
	[BundleScene("base")]
	public class EndlessEquipSceneController : BloomixQuestSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
		}

		void Start()
		{
			FindObjectOfType<MenuInterriorGUIView>().ShowInterrior();
		}
	}
}
