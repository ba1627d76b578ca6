/*
 * Runs the intermediate loading screen. Start shows a random tip and the chapter name, slides two
 * panels into view, and schedules loading of the scene chosen by Loader two seconds later while
 * unused assets are freed. Pausing the app cancels the pending load, and resuming schedules it
 * again.
 */
#region

using CytaVan.Core;
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.UI;

#endregion

public class Loading : MonoBehaviour
{
    [SerializeField] private LoadingTip[] _tips;
    [SerializeField] private Text _chapterName;
    [SerializeField] private RectTransform _top;
    [SerializeField] private RectTransform _down;

    private bool _loadStarted;

    private void Start()
    {
        // Invoke runs on scaled time, so a time scale left at zero by a paused game would stop the
        // delayed load.
        Time.timeScale = 1;
        SetChapterName();
        _tips[NGUITools.RandomRange(0, _tips.Length - 1)].gameObject.SetActive(true);
        // Both panels start away from their final positions; ShowScreen tweens them to 166 and
        // -500 after half a second.
        _top.anchoredPosition = new Vector2(0, -400);
        _down.anchoredPosition = new Vector2(0, 220);
        ShowScreen();
        
        Invoke("LoadNextLevel", 2f);
        
        Loader.UnloadResources();
    }

    private void LoadNextLevel()
    {
        // A second scheduled call (after a resume, or a resume reported at startup) does nothing.
        if (_loadStarted)
            return;
        _loadStarted = true;
        Application.LoadLevelAsync(Loader.GetNextScene());
    }

    private void OnApplicationPause(bool paused)
    {
        if(paused)
        {
            // Cancelling on pause and re-invoking on resume restarts the full 2-second wait.
            CancelInvoke("LoadNextLevel");
        }
        else
        {
            Invoke("LoadNextLevel", 2f);
        }
    }

    private void ShowScreen()
    {
        TweenParms moveTop = new TweenParms();
        moveTop.Prop("anchoredPosition", new Vector2(0, 166));
        moveTop.Ease(EaseType.EaseOutBack);
        moveTop.Delay(0.5f);
        HOTween.To(_top, 1, moveTop); 

        TweenParms moveDown = new TweenParms();
        moveDown.Prop("anchoredPosition", new Vector2(0, -500));
        moveDown.Ease(EaseType.EaseOutBack);
        moveDown.Delay(0.5f);
        HOTween.To(_down, 1, moveDown);  
    }

    private void SetChapterName()
    {
        if (GameStatisticNew.Instance.CurrentLevel == null)
        {
            MonoLog.Log(MonoLog.Channel.Statistic, "Current level in statistic is null");
            return;
        }
		
        string key = "main_menu";
		// Later checks win: a chapter number of 1 to 3 overrides the endless-race key, which in
		// turn overrides the main-menu default.
		if (Loader.GetNextScene() == "EndlessLevel01")
			key = "endless_race";
		
		if (GameStatisticNew.Instance.CurrentLevel.ChapterNumber == 1)
			key = "Ch_01";
		if (GameStatisticNew.Instance.CurrentLevel.ChapterNumber == 2)
			key = "Ch_02";
		if (GameStatisticNew.Instance.CurrentLevel.ChapterNumber == 3)
			key = "Ch_03";

        _chapterName.text = Localization.Instance.GetValueByKey(key);
    }
}
