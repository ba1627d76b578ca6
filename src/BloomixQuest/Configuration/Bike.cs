/*
 * Serializable bike data: Bikes wraps a list of BikeConfig entries, each with a name, an icon and
 * BikeProperties that carry a promo code and a rig; a newly constructed instance starts with empty
 * or new values rather than null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Facebook.Unity;

namespace BloomixQuest.Configuration
{
[System.Serializable]
	public class Bikes
	{
	public List<BikeConfig> bikesData = new List<BikeConfig>();
	}
	[System.Serializable]
	public class BikeConfig : BaseConfig
	{
		public string bikeName = string.Empty;
		public string uiIcon = string.Empty;
		public BikeProperties properties = new BikeProperties();
	}
	[Serializable]
	public class BikeProperties : BasePriceConfig
	{
		public string promoCode = string.Empty;
		public Draretec.Domain.PlayerRig Bike = new Draretec.Domain.PlayerRig();
	}
}
