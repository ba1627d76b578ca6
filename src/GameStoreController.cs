/*
 * Drives a tabbed store screen. It keeps the current section and cycles through the model's
 * section list with the left and right arrows, wrapping around at both ends. After each change it
 * redraws the view and logs an analytics screen name built from the level and the tab. Enabling
 * marks the model open and starts the arrow animations. Disabling stops them, marks the model
 * closed and logs the level name alone.
 */
using System;
using UnityEngine;

public class GameStoreController : MonoBehaviour
{
	#region Inspector

	[SerializeField]
	private GameStoreView _view;

	#endregion

	#region Fields

	private GameStoreModel _model;

	/// <summary>
	/// Starts on Clothing, which is in the model's list, so IndexOf finds it on the first arrow
	/// click.
	/// </summary>
	private StoreSection _current = StoreSection.Clothing;

	#endregion

	#region Properties

	public bool IsOpen
	{
		get { return _model.IsOpen; }
	}

	#endregion

	void Awake()
	{
		// Awake runs before OnEnable, so the model exists before OnEnable and IsOpen read it.
		_model = new GameStoreModel();
		_view.UpdateUI(_current);
	}

	public void OnEnable()
	{
		_model.IsOpen = true;
		_view.StartArrowsTween();
		_view.UpdateUI(_current);
		_view.PlayScrollAnimation();

        GameAnalytics.LogScreen("GameStore_" + Application.loadedLevelName + " " + GetNameForTab(_current));
      
	}

    public void OnDisable()
    {
        _view.StopArrowsTween();
        _model.IsOpen = false;

		GameAnalytics.LogScreen(Application.loadedLevelName);
    }

    public void OnLeftArrowClick()
	{
		CytaVan.MonoSingleton<GameAnalytics>.Instance.TrackTapOnSwitchShopBtnInPause(0);

		try
		{
			// At the first section, IndexOf minus 1 is -1 and the list indexer throws, so the
			// catch wraps to the last section. For example, left from Crystals (index 0) goes to
			// Magic (index 2).
			_current = _model.Sections[_model.Sections.IndexOf(_current) - 1];																	
		}
		catch
		{
			_current = _model.Sections[_model.Sections.Count - 1];
		}

        GameAnalytics.LogScreen("GameStore_" + Application.loadedLevelName + " " + GetNameForTab(_current));

		_view.UpdateUI(_current);
	}

	public void OnRightArrowClick()
	{
		CytaVan.MonoSingleton<GameAnalytics>.Instance.TrackTapOnSwitchShopBtnInPause(1);

		try
		{
			// Past the last section the indexer throws, so the catch wraps to index 0. For
			// example, right from Magic (index 2) goes to Crystals.
			_current = _model.Sections[_model.Sections.IndexOf(_current) + 1];																	
		}
		catch
		{
			_current = _model.Sections[0];
		}

        GameAnalytics.LogScreen("GameStore_" + Application.loadedLevelName + " " + GetNameForTab(_current));

		_view.UpdateUI(_current);
	}

    private string GetNameForTab(StoreSection storeSection)
    {
        // Chapters has a name here but is not in the model's list. Any section without a case logs
        // as Unknown.
        string result = "Unknown";

        switch (storeSection)
        {
            case StoreSection.Chapters:
                result = "Chapters";
                break;
            case StoreSection.Clothing:
                result = "Clothing";
                break;
            case StoreSection.Crystals:
                result = "Crystals";
                break;
            case StoreSection.Magic:
                result = "Magic";
                break;
        }

        return result;
    }
}
