/*
 * Store and skill data for the player. Magic describes a buyable skill with prices and per-level
 * texts. PlayerSkills wraps a plain PlayerSkillsModel of five levels, and its setters drop values
 * above the level cap.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Draretec.Domain
{
    using CytaVan.Domain;

	public class Magic : StoreItem
    {
        public SkillType Type;
        public string Name;
        public string Description;
        public string SpriteName;
        public List<int> Prices;
        public List<string> LevelDescriptions;


	    /// <summary>
	    /// Null price or description arrays become empty lists. Given arrays are copied, so later
	    /// changes to them do not reach this item.
	    /// </summary>
	    public Magic( SkillType type, string name, string desc, string spriteName, int[] prices, string[] lvlDescriptions )
	    {
	        Type = type;
            Name = name;
            Description = desc;
	        SpriteName = spriteName;
	        Prices = new List<int>();
	        if (prices != null)
	        {
                Prices = new List<int>(prices);
	        }
	        LevelDescriptions = new List<string>();
            if (lvlDescriptions != null)
            {
                LevelDescriptions = new List<string>(lvlDescriptions);
            }
	    }

	}

	/// <summary>
	/// Plain level holder that PlayerSkills serializes; it applies no limits of its own.
	/// </summary>
	public class PlayerSkillsModel
	{
		public int MagnetLevel;
		public int ShieldLevel;
		public int TimeWarpLevel;
		public int CrystalEnhancementLevel;
		public int FlightLevel;

		public PlayerSkillsModel()
		{
			MagnetLevel = 0;
			ShieldLevel = 0;
			TimeWarpLevel = 0;
			CrystalEnhancementLevel = 0;FlightLevel = 0;
		}

		public override string ToString()
		{
			return string.Format("[PlayerSkills]: Magnet - {0}, Shield - {1}, TimeWarp - {2}, CrystalEnhancement - {3}, Flight - {4}", MagnetLevel, ShieldLevel, TimeWarpLevel,CrystalEnhancementLevel, FlightLevel);
		}
	}
	
	[Serializable]
	public class PlayerSkills : DomainObject
	{
		public PlayerSkillsModel playerSkillsModel = new PlayerSkillsModel();

		public PlayerSkills()
		{
		}
	
		public int MagnetLevel
		{
			get
			{
				return playerSkillsModel.MagnetLevel;
			}
			set
			{
				// A value of 6 or more is ignored without error, so the level stays as it was.
				// Only an upper bound is checked here.
				if(value < 6) 
					playerSkillsModel.MagnetLevel = value;
			}
		}
		
		public int ShieldLevel
		{
			get
			{
				return playerSkillsModel.ShieldLevel;
			}
			set
			{
                if (value < 6)
                {
				    playerSkillsModel.ShieldLevel	=	value;
                }
			}
		}
			
		public int TimeWarpLevel
		{
			get
			{
				return playerSkillsModel.TimeWarpLevel;
			}
			
			set
			{
                if (value < 6)
                {
				    playerSkillsModel.TimeWarpLevel	= value;
                }
			}			
		}	
		
		public int CrystalEnhancementLevel
		{
			get
			{
				return playerSkillsModel.CrystalEnhancementLevel;
			}
			
			set
			{
                if (value < 6)
                {
                    playerSkillsModel.CrystalEnhancementLevel = value;
                }
			}			
		}	

		public int FlightLevel
		{
			get
			{
				return playerSkillsModel.FlightLevel;
			}
			
			set
			{
                // Flight accepts up to 10, against a cap of 5 for the other skills.
                if (value < 11)
                {
                    playerSkillsModel.FlightLevel = value;
                }
			}			
		}	
		
		public override string ToString()
		{
			return string.Format("[PlayerSkills]: Magnet - {0}, Shield - {1}, TimeWarp - {2}, CrystalEnhancement - {3}, Flight - {4}", MagnetLevel, ShieldLevel, TimeWarpLevel,CrystalEnhancementLevel, FlightLevel);
		}
	}
}
