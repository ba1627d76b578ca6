using System;
using CytaVan.Scene;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.App.Settings;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.Domain.Shops;
using UnityEngine;
using CytaVan.Core;

namespace BloomixQuest.Scene.Game
{
	/// <summary>
	/// Until this level is completed, the mission loadout is forced to Flora's casual character,
	/// suit, transformation and bike: the ones owned from the start (MainDress, Serenix, Scooter).
	/// </summary>
	[SceneName("ch_04_lvl_01")]
	public class ch_04_lvl_01 : CampaignBloomixSceneController
	{
		protected override void OnLoaded()
		{
			base.OnLoaded();
			
			LevelItem li = AppController.Instance.Model.GetLevelItem(GetType());

			// GetLevelItem is expected to return an entry for this type; a missing entry is not
			// handled here.
			if (li.Status != LevelStatus.Completed)
			{
				MissionSetting ms = AppController.Instance.Model.MissionSetting;
				ShopModel sm = AppController.Instance.Model.ShopModel;
				ms.Character = sm.Characters.Find(character => character.Type == CharacterType.Flora);
				ms.Suit = sm.Suits.Find(suit => suit.Type == SuitType.MainDress && suit.CharacterType == CharacterType.Flora);
				ms.Transformation = sm.Transforms.Find(trans => trans.Type == TransformType.Serenix && trans.CharacterType == CharacterType.Flora);
				ms.Bike = sm.Bikes.Find(bike => bike.Type == BikeType.Scooter && bike.CharacterType == CharacterType.Flora);
				// Needs a PlayerBuilder in the scene; none is null-checked.
				PlayerBuilder taget = FindObjectOfType<PlayerBuilder>();
				taget.SetSuit(SuitType.MainDress);
			}

		}
	}
}
