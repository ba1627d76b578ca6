/*
 * Boss-level variant of the level task panel: on Start, and again after each applied model, it
 * writes the localized boss name into every name text mesh and sets the boss icon sprite, both
 * from BossIconController.
 */
using UnityEngine;

using CytaVan.UI;


namespace BloomixQuest.UI.Game
{
	public class BossLevelTaskView : LevelTaskView
	{
		[SerializeField] tk2dSprite _bossIcon;
		[SerializeField] TextMesh[] _bossName;

        void Start ()
        {
            string localizedName = CytaVan.Core.Localization.Instance.GetValueByKey(BossIconController.GetBossLocalizeName());
		    for(int i = 0; i < _bossName.Length; i++)
                _bossName[i].text = localizedName;

			_bossIcon.SetSprite(BossIconController.GetBossIconName());
        }

        /// <summary>
        /// Runs the base goal rendering first, then refreshes the boss name and icon.
        /// </summary>
        protected override void OnApplyModel (object model)
			{
				base.OnApplyModel (model);

            string localizedName = CytaVan.Core.Localization.Instance.GetValueByKey(BossIconController.GetBossLocalizeName());
            for (int i = 0; i < _bossName.Length; i++)
                _bossName[i].text = localizedName;

			_bossIcon.SetSprite(BossIconController.GetBossIconName());
			}
	}
}
