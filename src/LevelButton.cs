/*
 * Menu button for one level. Init decorates it with the level's achievements once both the level
 * and the button are unlocked. A click stores the level as current and loads its scene through
 * Loader.
 */
#region

using CytaVan.Core;
using UnityEngine;

#endregion

public class LevelButton : MonoBehaviour
{
    [SerializeField] private UISprite _crystal;
    [SerializeField] private UISprite _questObject;
    [SerializeField] private UISprite _time;
    [SerializeField] private UISprite _buttonBackground;
    [SerializeField] private UILabel _levelNumber;

    public bool IsUnlocked;
    private Level _level;

    public void Init(Level level)
    {
        _level = level;
        // Locked buttons keep their prefab look and skip the achievement icons; the level is still
        // stored so that clicks can check it.
        if (!level.IsUnlocked || !IsUnlocked)
        {
            return;
        }

        _levelNumber.effectColor = new Color(0.847f, 0.98f, 0.588f);
        _levelNumber.gradientTop = new Color(0.286f, 0.443f, 0.058f);
        _levelNumber.gradientBottom = new Color(0.403f, 0.6f, 0.023f);

        _crystal.gameObject.SetActive(level.IsCrystalsAchieved());
        _questObject.gameObject.SetActive(level.IsQuestObjectsAchieved());
        _time.gameObject.SetActive(level.IsTimeAchieved());

        _buttonBackground.spriteName = "btn_level";
    }

    public void OnLevelButtonClick()
    {
        if (!_level.IsUnlocked || !IsUnlocked)
        {
            return;
        }

        // If loading by name throws, the level is still recorded, a fixed fallback scene is loaded
        // and the exception is logged.
        try
        {
            GameStatisticNew.Instance.SetCurrentLevel(_level);
            Loader.Load(_level.LevelName);
            MonoLog.Log(MonoLog.Channel.Core, "LevelButton::OnLevelButtonClick Loading level: " + _level.LevelName);
        }
        catch (System.Exception e)
        {
            GameStatisticNew.Instance.SetCurrentLevel(_level);
            Loader.Load("ch_01_lvl_00");
            MonoLog.LogError(MonoLog.Channel.Exception, "LevelButton::OnLevelButtonClick Exception Scene name is not setted. Exception message: " + e.Message);
        }
    }
}
