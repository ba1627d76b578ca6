/*
 * Fills the level-goal panel with the chapter title, the level number and three goals: crystals,
 * quest objects and time. Each goal gets a count label and an icon fill amount. Labels use NGUI
 * [RRGGBB]…[-] color tags, with one color for an unmet count, another for a met count, and a third
 * for the target part.
 */
using CytaVan;
using CytaVan.Core;
using UnityEngine;

public class LevelTask : MonoBehaviour
{
    [SerializeField] private UILabel _chapterName;
    [SerializeField] private UILabel _levelNumber;
    [SerializeField] private UISprite _crystal;
    [SerializeField] private UISprite _questObject;
    [SerializeField] private UISprite _time;
    [SerializeField] private UILabel _crystalsNeed;
    [SerializeField] private UILabel _questObjectsNeed;
    [SerializeField] private UILabel _timeNeed;

    public void UpdateUI(IGameModel model)
    {
        Level level = GameStatisticNew.Instance.CurrentLevel;
        // The key puts a literal 0 before the chapter number, so chapter 3 gives "Ch_03" and
        // chapter 12 gives "Ch_012".
        _chapterName.text = MonoSingleton<Localization>.Instance.GetValueByKey(string.Format("Ch_0{0}", level.ChapterNumber));
        // Shows the single character at index 11 of the level name; names shorter than 12
        // characters make Substring throw.
        _levelNumber.text = level.LevelName.Substring(11, 1);

        _crystalsNeed.text = string.Format("[FB1A50]{0}[-][B7838D]/{1}[-]", model.HonestlyCrystalsCollected, level.NeededCrystals);
        // The crystal icon is all or nothing: empty until the target is reached, then full.
        _crystal.fillAmount = (int)model.HonestlyCrystalsCollected < level.NeededCrystals ? 0f : 1f;
        if ((int)model.HonestlyCrystalsCollected >= level.NeededCrystals)
            _crystalsNeed.text = string.Format("[56B509]{0}[-][B7838D]/{1}[-]", model.HonestlyCrystalsCollected, level.NeededCrystals);

        _questObjectsNeed.text = string.Format("[FB1A50]{0}[-][B7838D]/{1}[-]", model.QuestObjectsCollected, level.NeededQuestObjects);
        // The quest icon fills in proportion, using float division; for example, 2 of 4 collected
        // gives 0.5.
        _questObject.fillAmount = (float)(int)model.QuestObjectsCollected / level.NeededQuestObjects;
        if ((int)model.QuestObjectsCollected >= level.NeededQuestObjects)
            _questObjectsNeed.text = string.Format("[56B509]{0}[-][B7838D]/{1}[-]", model.QuestObjectsCollected, level.NeededQuestObjects);

        // Colors the time by whether LevelTime is within NeededTime, then prints elapsed and
        // target time as minutes and two-digit seconds.
        _timeNeed.text = string.Format("[{0}]{1}:{2:00}[-][B7838D]/{3}:{4:00}[-]",
                model.LevelTime <= level.NeededTime ? "56B509" : "F30B2C",
                model.LevelTime / 60, model.LevelTime % 60,
                level.NeededTime / 60, level.NeededTime % 60);

        // Boss battles need the boss state Completed and the time within target; other levels need
        // CommonFacade to exist and the level to have ended.
        if (LevelSettings.Instance.CurrentLevelType == LevelType.BossBattle)
        {
            if (BossBattle.BossBattleFacade.Instance.Controller.Model.CurrentState == BossBattle.BossBattleModel.State.Completed
                && model.LevelTime <= level.NeededTime)
                _time.fillAmount = 1f;
            else
                _time.fillAmount = 0f;
        }
        else if (CommonFacade.Instance != null && CommonFacade.Instance.Controller.Model.IsLevelEnded
                 && model.LevelTime <= level.NeededTime)
        {
            _time.fillAmount = 1f;
        }
        else
        {
            _time.fillAmount = 0f;
        }
    }
}
