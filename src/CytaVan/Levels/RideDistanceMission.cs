using System;
using System.Collections.Generic;
using BloomixQuest.WeeklyMissions;

namespace CytaVan.Levels
{
	/// <summary>
	/// Weekly mission: complete once the passed distance reaches rideDistance.
	/// </summary>
	public static class RideDistanceMission
	{
		public static bool IsMissionComplete(MissionData data, Dictionary<string, object> specifyParameters)
		{
			return data.passedDistance >= Convert.ToSingle(specifyParameters["rideDistance"]);
		}
	}
}
