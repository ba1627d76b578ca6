/*
 * Filters the shop's suits, transforms and bikes down to those for the current mission character,
 * hands that list to the base shop tab, and previews the selected item on the scene's player
 * model. On enable it finds the scene controller to decide whether this is the in-game store. It
 * also looks up the PlayerBuilder and PlayerAnimatorController it uses for previews. In the
 * in-game store, selection returns early, so neither the base selection nor the preview changes.
 */
using UnityEngine;
using BloomixQuest.Domain.Shops;
using CytaVan.Domain;
using CytaVan.Core;
using BloomixQuest.App;
using BloomixQuest.Scene;
using System;
using System.Collections.Generic;

namespace BloomixQuest.UI.Shops
{
	public class AppearanceTabController : ShopTabController
	{
		/// <summary>
		/// Holds matching suits first, then transforms, then bikes; indexes given to
		/// SelectItemByIndex are read against this list.
		/// </summary>
		private List<object> appearanceForCharacterModel;

		private PlayerBuilder _playerBuilder;
		private PlayerAnimatorController _animatorController;

		/// <summary>
		/// Set to true in _OnEnable for store scenes and not reset anywhere in this class.
		/// </summary>
		private bool _isGameStore;

		protected override void _OnEnable ()
		{
			base._OnEnable ();

			BloomixQuestSceneController controller = FindObjectOfType (typeof(BloomixQuestSceneController)) as BloomixQuestSceneController;

			Type sceneType = controller.GetType();
			// Any scene whose controller is not the main, map or endless-equip controller counts
			// as the in-game store.
			if(sceneType != typeof(MainSceneController)
			   && sceneType != typeof(MapSceneController) 
			   && sceneType != typeof(EndlessEquipSceneController))
			{
				_isGameStore = true;
			}
			

			_playerBuilder = FindObjectOfType (typeof(PlayerBuilder)) as PlayerBuilder;
			_animatorController = FindObjectOfType( typeof(PlayerAnimatorController)) as PlayerAnimatorController;
		}

		public override void ApplyModel (object model)
		{
			if (model is ShopModel) {
				// Looked up again if _OnEnable did not find it, because the selection below uses
				// it.
				if (_playerBuilder == null)
				{
					_playerBuilder = FindObjectOfType (typeof(PlayerBuilder)) as PlayerBuilder;
				}

				// A new list is built on each apply, so filtering is always against the character
				// current at that moment.
				appearanceForCharacterModel = new List<object> ();

				ShopModel shomModel = model as ShopModel;
				var appearanceSuits = shomModel.Suits;
				var appearanceTransforms = shomModel.Transforms;
				var appearanceBikes = shomModel.Bikes;

				for (int i = 0; i < appearanceSuits.Count; i++) {
					// Keeps only items whose CharacterType matches the mission character. For
					// example, with 3 suits of which 2 match, 1 matching transform and 2 bikes of
					// which 1 matches, the list holds 4 entries: suits at 0 and 1, the transform
					// at 2 and the bike at 3.
					if (appearanceSuits [i].CharacterType == MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type) {
						appearanceForCharacterModel.Add (appearanceSuits [i]);
					}
				}

				for (int i = 0; i < appearanceTransforms.Count; i++) {
					if (appearanceTransforms [i].CharacterType == MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type) {
						appearanceForCharacterModel.Add (appearanceTransforms [i]);
					}
				}

				for (int i = 0; i < appearanceBikes.Count; i++) {
					if (appearanceBikes [i].CharacterType == MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type) {
						appearanceForCharacterModel.Add (appearanceBikes [i]);
					}
				}

				base.ApplyModel (appearanceForCharacterModel);

				// Starts on the first entry, which previews it on the player unless this is the
				// in-game store.
				SelectItemByIndex(0);
			}
		}

		protected override void SelectItemByIndex (int index)
		{
			// In the in-game store this returns before the base selection and before any change to
			// the preview.
			if (_isGameStore)
				return;

			base.SelectItemByIndex (index);
			
			// Suits and transforms replay the showroom animation and turn the player to 180
			// degrees. Bikes only swap the bike and turn to 225 degrees, with no animation.
			if (appearanceForCharacterModel [index] is SuitItem) {
				SuitItem suit = appearanceForCharacterModel [index] as SuitItem;
				_playerBuilder.SetSuit (suit.Type);
				_animatorController.PlayAnimation (PlayerAnimation.ShowroomTrigger, false);
				_playerBuilder.transform.localEulerAngles = Vector3.up*180;
			} else if (appearanceForCharacterModel [index] is TransformItem) {
				TransformItem transform = appearanceForCharacterModel [index] as TransformItem;
				_playerBuilder.SetTransformation (transform.Type);
				_animatorController.PlayAnimation (PlayerAnimation.ShowroomTrigger, false);
				_playerBuilder.transform.localEulerAngles = Vector3.up*180;
			} else if (appearanceForCharacterModel [index] is BikeItem) {
				BikeItem bike = appearanceForCharacterModel [index] as BikeItem;
				_playerBuilder.SetBike (bike.Type);
				_playerBuilder.transform.localEulerAngles = Vector3.up*225;
			}
		}


	}
}
