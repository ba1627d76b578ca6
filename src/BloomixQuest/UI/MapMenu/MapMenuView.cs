/*
 * Map screen view. At Awake it collects the level placeholders in the scene. When given the level
 * list, it binds each level to the placeholder with the same LevelName and observes the level for
 * changes. Any change recomputes every placeholder's frame and refreshes the chapter panel. The
 * map camera's region events update the chapter name, price and unlock button. Button handlers
 * only raise events, which MapMenuController turns into scene loads.
 */
namespace BloomixQuest.UI.MapMenu
{
	using System;
	using System.Collections.Generic;

	using CytaVan.Core;
	using CytaVan.Domain.Observer;
	using CytaVan.UI;

	using BloomixQuest.App;
	using BloomixQuest.Domain.App;
	using BloomixQuest.Domain.Game.UI;
	using BloomixQuest.Scene;
	using BloomixQuest.UI.MenuHud;
	using BloomixQuest.UI.MissionGoals;
	using BloomixQuest.UI.Shops;
  using BloomixQuest.InAppPurchases;

	using UnityEngine;

	public class MapMenuView : UIView, IObserver
	{
						/// <summary>
						/// OnBackEvent is raised by OnBtnBackClick, OnPlayEvent by OnBtnEquipClick,
						/// OnEquipEvent by LoadLevelAfterBundleDownload, and
						/// OnLevelItemCreatedEvent at the end of OnApplyModel.
						/// </summary>
						public event Action OnBackEvent;

				    public event Action OnEquipEvent;

						public event Action OnPlayEvent;

						public event Action OnLevelItemCreatedEvent;

		[SerializeField] private Camera _levelItemsCamera;

		[SerializeField] private MissionGoalsController _missionGoalsController;

		[SerializeField] private GameObject _staticFader;

		[SerializeField] private GameObject _unlockChapterButton;
		[SerializeField] private TextMesh _lblChapterName, _lblShadowChapterName;
		[SerializeField] private TextMesh _lblUnlockChapterPrice, _lblShadowUnlockChapterPrice;

		private MapCamera _mapCamera;

		/// <summary>
		/// Holds the product id of the chapter region the camera is in, and is empty outside any
		/// region. OnUnlockChapter and OnObjectChanged read it.
		/// </summary>
		private string _currentChapterId = string.Empty;

		public MissionGoalsController MissionGoalsController
		{
			get { return this._missionGoalsController; }
		}

		private List<LevelItemPlaceHolderView> _placeHolders = new List<LevelItemPlaceHolderView>();

		private void Awake()
		{
			// Only placeholders present in the scene at Awake are ever bound or observed.
			this._placeHolders.AddRange(FindObjectsOfType<LevelItemPlaceHolderView>());
			// OnEnable subscribes to this camera's region events, and Unity runs Awake before
			// OnEnable, so the reference is ready in time.
			this._mapCamera = this._levelItemsCamera.GetComponent<MapCamera>();
			DonDestroyMonoSingleton<WindowManager>.Instance.OpenWindow(this);
		}

		protected override void OnStart()
		{
			base.OnStart();

		}
		[SerializeField] private MenuHudController _menuHudController;
		[SerializeField] private ShopGameController _mapShopController;

		private void OnEnable()
		{
			FindObjectOfType<MenuInterriorGUIView>().ShowInterrior(false, false, false);

			this._staticFader.SetActive(false);

			// A static event keeps a reference to this view, so OnDisable must unsubscribe it.
			LevelItemController.OnSelectlevelItem += this.SelectLevelItem;

			this._menuHudController.SetupMenuHUD("map_menu_title");
						
			this._mapCamera.onEnterRegion += this.OnEnterChapterRegion;
			this._mapCamera.onExitRegion += this.OnExitChapterRegion;

			// The unlock button stays hidden until the camera enters a chapter region.
			_unlockChapterButton.SetActive(false);
		}

		private void OnDisable()
		{
			LevelItemController.OnSelectlevelItem -= this.SelectLevelItem;
		
			this._mapCamera.onEnterRegion -= this.OnEnterChapterRegion;
			this._mapCamera.onExitRegion -= this.OnExitChapterRegion;
		}

		/// <summary>
		/// Together with _targetNeededAsset, this gates LoadLevelAfterBundleDownload.
		/// </summary>
		bool loadAfterBundleDownloading;

		private string _targetNeededAsset = string.Empty;

		/// <summary>
		/// Called by the LevelItem models this view registers with in OnApplyModel. It recomputes
		/// every placeholder's frame, not just the changed one.
		/// </summary>
		public void OnObjectChanged(object observable)
		{
			if (observable is LevelItem)
			{
        LevelItemPlaceHolderView placeHolder;

        foreach (var item in this._placeHolders)
        {
          placeHolder = item;
          if (placeHolder.LevelItemController.Model.Status == LevelStatus.Locked)
          {

            var prevLevel = MonoSingleton<AppController>.Instance.Model.Levels.Find(level => level.Order == placeHolder.LevelItemController.Model.Order - 1);

            // The previous level is the one one step earlier in Order. If it is missing or
            // Endless, the node gets frame 0. If it is present, not Endless and Unlocked, the node
            // gets frame 1. Otherwise the frame is left as it was. For example, if Order 3 is
            // locked and Order 2 is an Unlocked Collect level, Order 3 gets frame 1.
            if (prevLevel != null && prevLevel.Type != LevelType.Endless)
            {
              if (prevLevel.Status == LevelStatus.Unlocked)
              {
                placeHolder.LevelItemController.View.SetHighlight(1);
              }
            }
            else
            {
              placeHolder.LevelItemController.View.SetHighlight(0);
            }
          }

          if (placeHolder.LevelItemController.Model.Status == LevelStatus.Unlocked)
          {
            placeHolder.LevelItemController.View.SetHighlight(2);
          }

          if (placeHolder.LevelItemController.Model.Status == LevelStatus.Completed)
          {
            placeHolder.LevelItemController.View.SetHighlight(3);
          }
        }
          
        // Re-running the region handler with the stored id refreshes the price and the unlock
        // button after a level changes.
        OnEnterChapterRegion(this._currentChapterId);
			}
		}

		private void OnBtnBackClick()
		{
			if (OnBackEvent != null)
				OnBackEvent();
		}

		private void OnUnlockChapter()
		{
			// The chapter id doubles as the product id. The three other arguments are passed as
			// null.
			DonDestroyMonoSingleton<BloomixQuestPurchaseContext>.Instance.PurchaseProduct(_currentChapterId, null, null, null);
		}

		private void OnBtnEquipClick()
		{
			this._targetNeededAsset = string.Empty;

			// Without a selection, nothing is raised.
			if (LevelItemController.SelectedLevel == null)
			{
				return;
			}

			var type = LevelItemController.SelectedLevel.Model.Scene;

			if (this.OnPlayEvent != null)
				this.OnPlayEvent();
		}

		public void HighLightLevel(LevelItemController item)
		{
		}

		private void SelectLevelItem(LevelItemController item)
		{
			if (item != null)
			{
				// Any non-null selection opens the mission goals window through the shared
				// WindowManager.
				DonDestroyMonoSingleton<WindowManager>.Instance.OpenWindow(this._missionGoalsController.View);
			}
		}

		private void LoadLevelAfterBundleDownload(string bundleName)
		{
			if (this._targetNeededAsset == bundleName && loadAfterBundleDownloading)
			{
				// The flag is cleared before raising the event, so a repeated callback for the
				// same bundle raises OnEquipEvent only once.
				loadAfterBundleDownloading = false;

				if (this.OnEquipEvent != null)
					this.OnEquipEvent();
			}
		}

		private void OnEnterChapterRegion(string chapterId)
		{
			_currentChapterId = chapterId;
			int chapterNumber = 1;

      // The price is read for the chapter id even outside the switch cases below.
      _lblUnlockChapterPrice.text = DonDestroyMonoSingleton<BloomixQuestPurchaseContext>.Instance.GetFormattedPrice(chapterId);
      _lblShadowUnlockChapterPrice.text = DonDestroyMonoSingleton<BloomixQuestPurchaseContext>.Instance.GetFormattedPrice(chapterId);

			_unlockChapterButton.SetActive(false);
			// Each known id sets the localized description on both labels and the matching chapter
			// number.
			switch (_currentChapterId)
			{
				case "com.cytavan.draretec.chapter1":
					TextMesh lbl = _lblChapterName;
					string text = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey("chapter1_unlock_description");
					_lblShadowChapterName.text = text;
					lbl.text = text;
					chapterNumber = 1;
					break;
				case "com.cytavan.draretec.chapter2":
					lbl = _lblChapterName;
					text = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey("chapter2_unlock_description");
					_lblShadowChapterName.text = text;
					lbl.text = text;
					chapterNumber = 2;
					break;
				case "com.cytavan.draretec.chapter3":
					lbl = _lblChapterName;
					text = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey("chapter3_unlock_description");
					_lblShadowChapterName.text = text;
					lbl.text = text;
					chapterNumber = 3;
					break;
				case "com.cytavan.draretec.chapter4":
					lbl = _lblChapterName;
					text = DonDestroyMonoSingleton<Localization>.Instance.GetValueByKey("chapter4_unlock_description");
					_lblShadowChapterName.text = text;
					lbl.text = text;
					chapterNumber = 4;
					break;
				// An unknown id, including an empty one, leaves the labels unchanged and keeps
				// chapterNumber at 1. The button then follows chapter 1's unlock state.
				default:
					break;
			}

			if (!MonoSingleton<AppController>.Instance.Model.ShopModel.isChapterUnlocked(chapterNumber))
			{
				_unlockChapterButton.SetActive(true);
			}
		}

		private void OnExitChapterRegion(string chapterId)
		{
			_currentChapterId = string.Empty;
			_unlockChapterButton.SetActive(false);
		}

		protected override void OnApplyModel(object model)
		{
			base.OnApplyModel(model);

			if (model is List<LevelItem>)
			{
				var list = (model as List<LevelItem>);

				// Picks the focus level by Order == LevelItem.Current, preferring a Collect level.
				// If Current is 7 and two entries share Order 7, the Collect one wins. Otherwise
				// the first entry with that Order is used.
				var level = list.Find(level2 => level2.Order == LevelItem.Current && level2.Type == LevelType.Collect);

				if (level == null)
					level = list.Find(level2 => level2.Order == LevelItem.Current);

				Transform levelItemTransform = null;

				// If several placeholders share the name, the last match's transform is kept.
				foreach (var item in this._placeHolders)
				{
					if (item.LevelName == level.Scene.Name)
					{
						levelItemTransform = item.transform;
					}
				}

				int i = 0;

				foreach (var item in list)
				{
					string currentLevelName = item.Scene.Name;

					// A level binds to every placeholder whose LevelName equals its scene name.
					// Levels without a matching placeholder are not bound.
					foreach (var levelItemPlaceHolderView in this._placeHolders)
					{
						if (levelItemPlaceHolderView.LevelName == currentLevelName)
						{

							levelItemPlaceHolderView.LevelItemController.ApplyModel(item);

							levelItemPlaceHolderView.LevelItemController.Model.AddObserver(this);

							// Passes "OnClickLevel" as the button message name, which routes taps
							// to LevelItemView.OnClickLevel.
							levelItemPlaceHolderView.LevelItemController.View.SetCameraAndMessageOnButton(this._levelItemsCamera, "OnClickLevel");
						}
					}

					i++;
				}

				// Runs after all bindings, so the last played level's stars are highlighted on an
				// already-bound map.
				if (LevelItemController.LastPlayedLevel != null)
					LevelItemController.LastPlayedLevel.HighlightStars();

			}

			// Raised even when the model is not a level list.
			if (this.OnLevelItemCreatedEvent != null)
				OnLevelItemCreatedEvent();
		}

		protected override void OnReleaseResource()
		{
			base.OnReleaseResource();

			// Removes this view as an observer through each placeholder's _levelItemHack model,
			// undoing the registrations made in OnApplyModel.
			foreach (var item in this._placeHolders)
			{
				item._levelItemHack.Model.RemoveObserver(this);
			}
		}

		/// <summary>
		/// Selects the placeholder whose bound model has the same scene as
		/// MapSceneController.NextLevel. It assumes OnApplyModel has already bound the models.
		/// </summary>
		public void OpenMissionGoalsForNextLevel()
		{
			if (MapSceneController.NextLevel != null)
			{
				foreach (var placeHolder in this._placeHolders)
				{
					if (placeHolder.LevelItemController != null)
					{
						if (placeHolder.LevelItemController.Model != null)
						{
							if (placeHolder.LevelItemController.Model.Scene == MapSceneController.NextLevel.Scene)
							{						
								LevelItemController.SelectedLevel = placeHolder.LevelItemController;
								break;
							}
						}
					}
				}
			}

			// NextLevel is always cleared, so a pending next level is acted on only once.
			MapSceneController.NextLevel = null;

		}
	}
}
