/*
 * Controller for the weekly missions popup; its enable and disable overrides are empty and do not
 * call the base versions.
 */
using UnityEngine;
using CytaVan.UI;

namespace BloomixQuest.UI.Popup
{
	public class PopupWeeklyMissionsCompletedController : UIController<PopupWeeklyMissionsCompletedView>
	{

		public PopupWeeklyMissionsCompletedController()
		{
		}

        protected override void _OnEnable()
        {

        }

		protected override void _OnDisable()
		{

		}
	}
}
