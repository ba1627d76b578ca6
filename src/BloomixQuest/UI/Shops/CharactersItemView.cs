/*
 * Shows one character in the shop. On apply it reads the character's config for title, description
 * and icon. It shows the activate button unless this character is already
 * MissionSetting.Character, in which case the already-active marker shows instead. Pressing
 * activate makes this character the current one.
 */
using System;
using CytaVan.Core;
using CytaVan.UI;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.Shops;
using UnityEngine;

namespace BloomixQuest.UI.Shops {
    public class CharactersItemView : UIView {
        [SerializeField]
        tk2dSprite _iconDress;
        [SerializeField]
        TextMesh _lblTitle;
        [SerializeField]
        TextMesh _lblShadowTitle;
        [SerializeField]
        TextMesh _lblDescription;
        [SerializeField]
        TextMesh _lblShadowDescription;
        [SerializeField]
        GameObject _activate;
        [SerializeField]
        GameObject _alreadyActivate;

        CharacterItem _characterItem;

        /// <summary>
        /// Models other than CharacterItem go to the base and are otherwise ignored.
        /// </summary>
        protected override void OnApplyModel (object model) {
            base.OnApplyModel (model);

            if (model is CharacterItem) {
                _characterItem = model as CharacterItem;

                CharacterConfig config = MonoSingleton<GameConfiguration>.Instance.CharactersConfigManager.GetCharacterConfiguration (_characterItem.Type);

                // Labels and icon are skipped if the config is missing.
                if (config != null) {
                    DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh (_lblTitle, config.title);
                    DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh (_lblShadowTitle, config.title);
                    DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh (_lblDescription, config.description);
                    DonDestroyMonoSingleton<Localization>.Instance.LocalizeTextMesh (_lblShadowDescription, config.description);
                    _iconDress.SetSprite (config.uiIcon);
                }

                // Both markers are reset on every apply because the controller re-applies this
                // view when MissionSetting changes, so an entry that stops being current switches
                // back to _activate.
                _activate.SetActive (true);
                _alreadyActivate.SetActive (false);

                if (MonoSingleton<AppController>.Instance.Model.MissionSetting.Character.Type == _characterItem.Type) {
                    _activate.SetActive (false);
                    _alreadyActivate.SetActive (true);
                }
            }
        }

        private void OnActivateBtn () {
            MonoSingleton<AppController>.Instance.Model.MissionSetting.Character = _characterItem;
        }
    }
}
