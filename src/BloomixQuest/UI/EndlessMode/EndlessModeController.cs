/*
 * Hides its own game object on start, so the endless mode screen begins hidden.
 */
using CytaVan.Core;
using CytaVan.UI;
using BloomixQuest.App;
using BloomixQuest.Scene;
using BloomixQuest.Scene.Game;

namespace BloomixQuest.UI.EndlessMode
{
		public class EndlessModeController : UIController<EndlessModeView>
		{
				protected override void OnStart()
				{
						gameObject.SetActive(false);
				}
		}
}
