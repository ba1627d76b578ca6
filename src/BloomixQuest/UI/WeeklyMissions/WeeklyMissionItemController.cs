/*
 * Forwards a mission model straight to its item view.
 */
using CytaVan.UI;

namespace BloomixQuest.UI.WeeklyMissions
{
	public class WeeklyMissionItemController : UIController<WeeklyMissionItemView>
	{
		public void ApplyModel(object model)
		{
			View.ApplyModel(model);
		}
	}
}
