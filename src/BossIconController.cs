using CytaVan.Core;
using CytaVan.UI;
using BloomixQuest.App;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.UI.Game.BossBattle;
using UnityEngine;

/// <summary>
/// Works out which boss icon and which name string belong to the current level. It reads the level
/// type from AppController. For a boss battle it maps BossBattleType to fixed strings, and for a
/// pursuit it reads them from the PursuitMonsterMecanim found in the scene. Any other level type
/// gets an empty string. Both lookups are static, so other code can call them without an instance.
/// The instance caches the icon name and applies it to the view's sprite on start.
/// </summary>
public class BossIconController : UIController<BossIconView>
{
        private string _bossIconName = string.Empty;
        public string BossIconName
        {
            get
            {
                // An empty string means "not yet computed". Because of that, a level that has no
                // icon runs the lookup again on every access.
                if (_bossIconName == string.Empty)
                {
                    _bossIconName = GetBossIconName();
                }
                return _bossIconName;
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            View.BossSprite.SetSprite(BossIconName);
        }

        /// <summary>
        /// If a boss type is not in the switch, it also falls through to an empty string.
        /// </summary>
        public static string GetBossIconName()
        {
            string spriteName = string.Empty;

            var gameLevel = MonoSingleton<AppController>.Instance.GetCurrentGameLevel();
            var gameLevelType = gameLevel.Type;

            if (gameLevelType == LevelType.BossBattle)
            {
                switch (BossBattleFacade.Instance.Controller.View.BossBattleType)
                {
                    case BossBattleType.PrickleMonster:
                        spriteName = "icon_boss_prickle";
                        break;
                    case BossBattleType.RedWillow:
                        spriteName = "icon_boss_redwillow";
                        break;
                    case BossBattleType.RookieWitch:
                        spriteName = "icon_boss_witch_violet";
                        break;
                    case BossBattleType.BigBoiler:
                        spriteName = "icon_boss_boiler";
                        break;
                    case BossBattleType.FireHydra:
                        spriteName = "icon_boss_hydra";
                        break;
                }
            }
            else if(gameLevelType == LevelType.Pursuit)
            {
                // The icon comes from whichever PursuitMonsterMecanim instance FindObjectOfType
                // returns.
                var pursuitMonster = Object.FindObjectOfType<PursuitMonsterMecanim>();
                spriteName = pursuitMonster.BossIconName;
            }

            return spriteName;
        }

        /// <summary>
        /// Follows the same branches as GetBossIconName, but returns the boss name strings instead
        /// of sprite names.
        /// </summary>
        public static string GetBossLocalizeName()
        {
        string unitLocName = string.Empty;

            var gameLevel = MonoSingleton<AppController>.Instance.GetCurrentGameLevel();
            var gameLevelType = gameLevel.Type;

        if (gameLevelType == LevelType.BossBattle)
        {
            switch (BossBattleFacade.Instance.Controller.View.BossBattleType)
            {
            case BossBattleType.PrickleMonster:

                unitLocName = "monster_prickle";
                break;
            case BossBattleType.RedWillow:

                unitLocName = "monster_willow";
                break;
            case BossBattleType.RookieWitch:

                unitLocName = "monster_witch";
                break;
            case BossBattleType.BigBoiler:
                unitLocName = "monster_kettle";
                break;
            case BossBattleType.FireHydra:
                unitLocName = "monster_firehydra";
                break;

            }
        }
            else if(gameLevelType == LevelType.Pursuit)
        {
            var pursuitMonster = Object.FindObjectOfType<PursuitMonsterMecanim>();
            unitLocName = pursuitMonster.BossLocalizeName;
        }

        return unitLocName;
        }
}
