/*
 * Feeds the character list from ShopModel to the shop tab. When a character is selected, it
 * rebuilds the scene's player as that character with the Serenix transform, plays the showroom
 * animation and turns the player 180 degrees about the vertical axis.
 */
using System;
using System.Collections.Generic;
using CytaVan.UI;
using CytaVan.Domain.Observer;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.Shops;
using UnityEngine;

namespace BloomixQuest.UI.Shops {
	public class CharactersTabController : ShopTabController {
		PlayerBuilder _playerBuilder;
		PlayerAnimatorController _animatorController;
		private List<CharacterItem> characters;

		protected override void _OnEnable () {
			base._OnEnable ();
			GetPlayerBuilder ();
			GetPlayerAnimatorController ();
		}

		/// <summary>
		/// Any model other than ShopModel is ignored; characters stays null until one is applied,
		/// and SelectItemByIndex indexes into it.
		/// </summary>
		public override void ApplyModel (object model) {
			if (model is ShopModel) {
				characters = (model as ShopModel).Characters;
				base.ApplyModel (characters);
			}
		}

		protected override void SelectItemByIndex(int index)
		{
			base.SelectItemByIndex(index);
			GetPlayerBuilder().SetCharacter(characters[index].Type, TransformType.Serenix);

			GetPlayerAnimatorController().PlayAnimation(PlayerAnimation.ShowroomTrigger, false);

			// Reads the field directly; GetPlayerBuilder two lines above has just filled it.
			_playerBuilder.transform.localEulerAngles = Vector3.up * 180;
		}
		/// <summary>
		/// Finds the scene's PlayerBuilder once and caches it; if none exists it returns null and
		/// searches again on the next call.
		/// </summary>
		private PlayerBuilder GetPlayerBuilder()
		{
			if (_playerBuilder == null){
				_playerBuilder = FindObjectOfType<PlayerBuilder>();
			}
			return _playerBuilder;
		}
		private PlayerAnimatorController GetPlayerAnimatorController()
		{
			if (_animatorController == null){
				_animatorController = FindObjectOfType<PlayerAnimatorController>();
			}
			return _animatorController;
		}
	}
}
