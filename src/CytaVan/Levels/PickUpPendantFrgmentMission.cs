using System;
using System.Collections.Generic;
using BloomixQuest.WeeklyMissions;

namespace CytaVan.Levels
{
	/// <summary>
	/// Weekly mission: complete once the pendant fragments (quest items) picked up reach pendantPickUpCount.
	/// </summary>
	public static class PickUpPendantFrgmentMission
	{
		public static bool IsMissionComplete(MissionData data, Dictionary<string, object> specifyParameters)
		{
			return data.questItemPickUp >= Convert.ToInt32(specifyParameters["pendantPickUpCount"]);
		}
	}
}
