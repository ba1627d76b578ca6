/*
 * Manages the top-left menu. The menu button slides four buttons in or out, blocks further clicks
 * while the animation runs, and then notifies the menu controller. The music and sound toggles
 * start from PlayerPrefs values, defaulting to on. Their change handlers are attached only while
 * the component is enabled. Each change persists the setting and mutes or resumes audio through
 * SoundManager. The remaining buttons open the info panel or the game-services popup.
 */
using CytaVan;
using UnityEngine;

public class PanelMenuTopLeft : MonoBehaviour
{
	[SerializeField]
	private UIButton _btnMenu;
	[SerializeField]
	private UISprite _iconMenu;

	[SerializeField]
	private UIButton _btnPlayServices;
	[SerializeField]
	private UIButton _btnInfo;
	[SerializeField]
	private UIToggle _btnMusic;
	[SerializeField]
	private UIToggle _btnSound;

	/// <summary>
	/// Set on a menu click and cleared by a delayed callback, so clicks during that window return
	/// early.
	/// </summary>
	private bool _isAnimating;
	private bool _isOpen;

	private MenuController _controller;

	#region MonoBehaviour

	void Start()
	{
		_controller = MenuFacade.Instance.MenuController;

		// Missing keys default to 1, so music and sound start enabled.
		_btnMusic.value = PlayerPrefs.GetInt("MusicEnable", 1) == 1;
		_btnSound.value = PlayerPrefs.GetInt("SoundEnable", 1) == 1;

		if (!_btnMusic.value)
		{
			SoundManager.StopMusicImmediately();
		}
	}

	void OnEnable()
	{
		EventDelegate.Add(_btnMusic.onChange, OnBtnMusicValueChange);
		EventDelegate.Add(_btnSound.onChange, OnBtnSoundValueChange);
	}

	void OnDisable()
	{
		EventDelegate.Remove(_btnMusic.onChange, OnBtnMusicValueChange);
		EventDelegate.Remove(_btnSound.onChange, OnBtnSoundValueChange);
	}
	#endregion

	#region Public methods

	public bool IsOpen
	{
		get { return _isOpen; }
		private set { _isOpen = value; }
	}

	#endregion

	#region Clickable

	public void OnBtnMenuClick()
	{
		if (_isAnimating)
		{
			return;
		}

		_isAnimating = true;

		// The lock is released by its own 0.26 wait, not by the end of the tweens, which are given
		// 0.65.
		StartCoroutine(GameUtils.Waiting(0.26f, () =>
		{
			_isAnimating = false;
		}));

		if (IsOpen)
		{
			HOTweenUtility.HideButtons2(new GameObject[]
			{
                _btnPlayServices.gameObject,
                _btnInfo.gameObject,
				_btnMusic.gameObject,
				_btnSound.gameObject
			}, 0.65f);

			IsOpen = false;
			HOTweenUtility.FadeTo(_iconMenu, "btn-icon_menu-off");
		}
		else
		{
			HOTweenUtility.ShowButtons2(new GameObject[]
			{
                _btnPlayServices.gameObject,
				_btnInfo.gameObject,
				_btnMusic.gameObject,
				_btnSound.gameObject
			}, 0.65f);

			IsOpen = true;
			HOTweenUtility.FadeTo(_iconMenu, "btn-icon_menu-on");
		}

		// The controller is notified on every accepted click, whether the group opened or closed.
		_controller.OnBtnMenuClick();
	}

	public void OnBtnInfoClick()
	{
		_controller.SetInfoPanelActive(true);
	}

	public void OnBtnGameServicesClick()
	{
		// Starts authentication when the player is not authenticated, but opens the panel at once
		// without waiting for it.
		if (!EndlessContext.Instance.IsPlayerAuthenticated())
		{
			EndlessContext.Instance.AuthenticateLocalPlayer();
		}

		PopupManager.Instance.SetCurrentPopup(_controller.View.PanelGameServices);
		_controller.View.PanelGameServices.gameObject.SetActive(true);

	}
		
	public void OnBtnMusicValueChange()
	{
		// Returns early when the toggle is on and the stored value already says on, as when the
		// toggle reports the value loaded in Start; switching off is always processed.
		if( (PlayerPrefs.HasKey("MusicEnable") && _btnMusic.value && PlayerPrefs.GetInt("MusicEnable") == 1))
		{
			return;
		}

		PlayerPrefs.SetInt("MusicEnable", (_btnMusic.value) ? 1 : 0);
		PlayerPrefs.Save();

		if (!_btnMusic.value)
		{
			SoundManager.StopMusicImmediately();
		}else if (SoundManager.GetCurrentSong() == null)
		{
			SoundManager.PlayConnection("MainMenu", false, 0);
		}

		SoundManager.MuteMusic(!_btnMusic.value);
	}

	public void OnBtnSoundValueChange()
	{
		if( (PlayerPrefs.HasKey("SoundEnable") && _btnSound.value && PlayerPrefs.GetInt("SoundEnable") == 1) )
		{
			return;
		}

		PlayerPrefs.SetInt("SoundEnable", (_btnSound.value) ? 1 : 0);
		PlayerPrefs.Save();

		// Sound effects are muted exactly when the toggle is off.
		SoundManager.MuteSFX(!_btnSound.value);
	}
	#endregion
}
