/*
 * Links this download screen to the persistent DownloadManager singleton. It registers itself
 * whenever it is enabled, and it clears the link only when its resources are released.
 */
using CytaVan.Core;
using CytaVan.UI;
using CytaVan.Utils;

namespace BloomixQuest.UI.Downloading
{
		public class DownloadingController : UIController<DownloadingView>
		{
				protected override void OnStart()
				{
				}

				protected override void _OnEnable()
				{
						DonDestroyMonoSingleton<DownloadManager>.Instance.DownloadingController = this;
				}

				protected override void _OnDisable()
				{
				}

				protected override void OnReleaseResource()
				{
						base.OnReleaseResource();
						// _OnDisable leaves the link in place, so a disabled screen stays
						// registered until release.
						DonDestroyMonoSingleton<DownloadManager>.Instance.DownloadingController = null;
				}
		}
}
