/*
 * Drives the store menu panel. UpdateUI lights one page indicator, sets a localized section title
 * and rebuilds the scrolling grid through one of the Fill methods. Each Fill method destroys the
 * rows held in _gridItems, creates one prefab row per StoreData entry and lets the grid lay them
 * out. The crystal chest label follows GameStatisticNew through an event that is subscribed only
 * while the component is enabled. Show and Hide fade the panels and slide the chest and title bar,
 * and the arrow hint tweens are built once and then only restarted or paused.
 */
using System;
using System.Collections.Generic;
using CytaVan.Core;
using UnityEngine;
using Draretec.Domain;
using CytaVan;
using Holoville.HOTween;

public class MenuStoreView : MonoBehaviour
{
	[SerializeField]
	private UIScrollView _scrollView;

	[SerializeField]
	private UICenterOnChild _centerOnChild;

	[SerializeField]
	private UIGrid _uiGrid;

	[SerializeField]
	private Transform _chest;

	[SerializeField]
	private UISprite _chestSprite;

	[SerializeField]
	private UILabel _totalCrystals;

	[SerializeField]
	private Transform _panelName;

	[SerializeField]
	private Transform _leftArrow;

	[SerializeField]
	private Transform _rightArrow;

	[SerializeField]
	private GameObject _storeCostumePrefab;

	[SerializeField]
	private GameObject _storeDressPrefab;

	[SerializeField]
	private GameObject _storeTransformationPrefab;

	[SerializeField]
	private GameObject _storeCrystalPackPrefab;

	[SerializeField]
	private GameObject _storeChapterPrefab;

	[SerializeField]
	private GameObject _storeMagicPrefab;

	[SerializeField]
	private GameObject _storeBikePrefab;

	[SerializeField]
	private UILabel _sectionName;

	[SerializeField]
	private GameObject _menuStoreBtnBack;

	[SerializeField]
	private UISprite[] _pages;

	/// <summary>
	/// Holds the rows of whichever section was filled last; each Fill method destroys and clears
	/// them before adding its own, so rows never pile up across section switches.
	/// </summary>
	private List<GameObject> _gridItems = new List<GameObject>();

	/// <summary>
	/// Cached by StartArrowsTween so later calls restart the existing looping sequences instead of
	/// building new ones.
	/// </summary>
	private Sequence _scaleTween;

	private Sequence _colorTween;

	private void OnEnable()
	{
		// Paired with the unsubscribe in OnDisable, so a disabled view gets no crystal updates and
		// the event keeps no reference to it.
		GameStatisticNew.Instance.OnTotalCrystalsChanged += UpdateChestPanel;
	}

	private void OnDisable()
	{
		GameStatisticNew.Instance.OnTotalCrystalsChanged -= UpdateChestPanel;
	}

	private void UpdateChestPanel()
	{
		// Zero or a negative total shows the empty chest: 0 gives "chest_empty", 1 gives "chest".
		if (GameStatisticNew.Instance.TotalCrystals <= 0)
		{
			_chestSprite.spriteName = "chest_empty";
		}
		else
		{
			_chestSprite.spriteName = "chest";
		}
		_totalCrystals.text = GameStatisticNew.Instance.TotalCrystals.ToString();
	}

	public void StartArrowsTween()
	{
		// Both sequences must exist to take the restart path; Restart plays them again from their
		// start.
		if (_scaleTween != null && _colorTween != null)
		{
			_scaleTween.Restart();
			_colorTween.Restart();
			return;
		}

		// One cycle is a 1 s wait, the left arrow pulsing for 6 yoyo loops of 0.3 s (1.8 s), a 2 s
		// wait, the right arrow pulsing for 1.8 s and a 4 s wait, so 10.6 s in all. Loops of -1
		// repeat it with no end.
		Sequence sequence = new Sequence();
		sequence.AppendInterval(1f);
		// The left arrow keeps a negative x scale, so it stays mirrored while it grows.
		sequence.Append(HOTween.To(_leftArrow, 0.3f, new TweenParms().Prop("localScale", new Vector3(-1.2f, 1.2f)).Ease(EaseType.EaseInOutSine)
			.Loops(6, LoopType.Yoyo)));
		sequence.AppendInterval(2f);
		sequence.Append(HOTween.To(_rightArrow, 0.3f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f)).Ease(EaseType.EaseInOutSine)
			.Loops(6, LoopType.Yoyo)));
		sequence.AppendInterval(4f);
		sequence.loops = -1;
		sequence.Play();
		_scaleTween = sequence;

		// Uses the same waits and durations as the scale sequence, so each arrow's colour pulse
		// lines up with its scale pulse.
		Sequence colorSequence = new Sequence();
		colorSequence.AppendInterval(1f);
		colorSequence.Append(HOTween.To(_leftArrow.GetComponent<UISprite>(), 0.3f, new TweenParms().Prop("color", new Color(255f, 251f, 0f)).Ease(EaseType.EaseInOutSine)
			.Loops(6, LoopType.Yoyo)));
		colorSequence.AppendInterval(2f);
		colorSequence.Append(HOTween.To(_rightArrow.GetComponent<UISprite>(), 0.3f, new TweenParms().Prop("color", new Color(255f, 251f, 0f)).Ease(EaseType.EaseInOutSine)
			.Loops(6, LoopType.Yoyo)));
		colorSequence.AppendInterval(4f);
		colorSequence.loops = -1;
		colorSequence.Play();
		_colorTween = colorSequence;
	}

	public void StopArrowsTween()
	{
		if (_scaleTween != null)
		{
			_scaleTween.Pause();
		}
		if (_colorTween != null)
		{
			_colorTween.Pause();
		}
		// Pausing leaves the arrows at whatever scale and colour they had mid-tween, so both are
		// set back to their resting size (0.8, the left one mirrored) and colour.
		_leftArrow.localScale = new Vector3(-0.8f, 0.8f, 0.8f);
		_rightArrow.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		_leftArrow.GetComponent<UISprite>().color = new Color(255f, 255f, 255f);
		_rightArrow.GetComponent<UISprite>().color = new Color(255f, 255f, 255f);
	}

	public void UpdateUI(StoreSection section)
	{
		// Stays empty for a section the switch does not handle. In that case the label is cleared,
		// every page shows off and the grid keeps its old rows.
		string title = string.Empty;
		UISprite[] pages = _pages;
		// Every indicator is switched off first, so only the chosen section's page is on. _pages
		// needs at least four entries: index 0 Magic, 1 Clothing, 2 Crystals, 3 Chapters.
		foreach (UISprite page in pages)
		{
			page.spriteName = "page_off";
		}
		switch (section)
		{
		case StoreSection.Magic:
			title = MonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey("store_title_magic");
			_pages[0].spriteName = "page_on";
			FillMagicSection();
			break;
		case StoreSection.Clothing:
			title = MonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey("store_title_appearance");
			_pages[1].spriteName = "page_on";
			FillClothingSection();
			break;
		case StoreSection.Crystals:
			title = MonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey("store_title_crystals");
			_pages[2].spriteName = "page_on";
			FillCrystalsSection();
			break;
		case StoreSection.Chapters:
			title = MonoSingleton<CytaVan.Core.Localization>.Instance.GetValueByKey("store_title_chapters");
			_pages[3].spriteName = "page_on";
			FillChaptersSection();
			break;
		}
		_sectionName.text = title;
		// Refreshes the chest at once, without waiting for the next crystal-change event.
		UpdateChestPanel();
	}

	private void FillClothingSection()
	{
		foreach (GameObject gridItem in _gridItems)
		{
			// DestroyImmediate removes the old rows now instead of at the end of the frame, so
			// they are gone before Reposition lays out the grid's children.
			UnityEngine.Object.DestroyImmediate(gridItem);
		}
		_gridItems.Clear();
		// Costumes, then dresses, then transformations share one running row count. For example,
		// with two costumes the first dress is placed 2 × 160 = 320 units lower.
		foreach (Costume costume in StoreData.Instance.GetCostumes())
		{
			GameObject gameObject = GameObjectUtils.Instantiate(_storeCostumePrefab, _uiGrid.transform, Vector3.zero, Vector3.zero);
			gameObject.name = costume.Name;
			gameObject.transform.localScale = Vector3.one * 0.88f;
			Vector3 localPosition = gameObject.transform.localPosition;
			// Each row starts 160 units below the previous one, counted by how many rows are
			// already in _gridItems. Reposition then lays out the grid.
			gameObject.transform.localPosition = new Vector3(localPosition.x, localPosition.y - 160 * _gridItems.Count, localPosition.z);
			// Points the row's drag handler at the shared scroll view, so dragging a row scrolls
			// the list.
			gameObject.GetComponent<UIDragScrollView>().scrollView = _scrollView;
			gameObject.GetComponent<StoreCostume>().Init(costume);
			_gridItems.Add(gameObject);
		}
		foreach (Dress dress in StoreData.Instance.GetDresses())
		{
			GameObject dressItem = GameObjectUtils.Instantiate(_storeDressPrefab, _uiGrid.transform, Vector3.zero, Vector3.zero);
			dressItem.name = dress.Name;
			dressItem.transform.localScale = Vector3.one * 0.88f;
			Vector3 dressPosition = dressItem.transform.localPosition;
			dressItem.transform.localPosition = new Vector3(dressPosition.x, dressPosition.y - 160 * _gridItems.Count, dressPosition.z);
			dressItem.GetComponent<UIDragScrollView>().scrollView = _scrollView;
			dressItem.GetComponent<StoreDress>().Init(dress);
			_gridItems.Add(dressItem);
		}
		foreach (Transformation transformation in StoreData.Instance.GetTransformations())
		{
			GameObject transformationItem = GameObjectUtils.Instantiate(_storeTransformationPrefab, _uiGrid.transform, Vector3.zero, Vector3.zero);
			transformationItem.name = transformation.Name;
			transformationItem.transform.localScale = Vector3.one * 0.88f;
			Vector3 transformationPosition = transformationItem.transform.localPosition;
			transformationItem.transform.localPosition = new Vector3(transformationPosition.x, transformationPosition.y - 160 * _gridItems.Count, transformationPosition.z);
			transformationItem.GetComponent<UIDragScrollView>().scrollView = _scrollView;
			transformationItem.GetComponent<StoreTransformationNew>().Init(transformation);
			_gridItems.Add(transformationItem);
		}
		_uiGrid.Reposition();
	}

	private void FillCrystalsSection()
	{
		foreach (GameObject gridItem in _gridItems)
		{
			UnityEngine.Object.DestroyImmediate(gridItem);
		}
		_gridItems.Clear();
		foreach (CrystalPack crystalPack in StoreData.Instance.GetCrystalPacks())
		{
			GameObject gameObject = GameObjectUtils.Instantiate(_storeCrystalPackPrefab, _uiGrid.transform, Vector3.zero, Vector3.zero);
			gameObject.name = crystalPack.Name;
			gameObject.transform.localScale = Vector3.one * 0.88f;
			Vector3 localPosition = gameObject.transform.localPosition;
			gameObject.transform.localPosition = new Vector3(localPosition.x, localPosition.y - 160 * _gridItems.Count, localPosition.z);
			gameObject.GetComponent<UIDragScrollView>().scrollView = _scrollView;
			gameObject.GetComponent<StoreCrystalPack>().Init(crystalPack);
			_gridItems.Add(gameObject);
		}
		_uiGrid.Reposition();
	}

	private void FillChaptersSection()
	{
		foreach (GameObject gridItem in _gridItems)
		{
			UnityEngine.Object.DestroyImmediate(gridItem);
		}
		_gridItems.Clear();
		foreach (Chapter chapter in StoreData.Instance.GetChapters())
		{
			GameObject gameObject = GameObjectUtils.Instantiate(_storeChapterPrefab, _uiGrid.transform, Vector3.zero, Vector3.zero);
			gameObject.name = chapter.Name;
			gameObject.transform.localScale = Vector3.one * 0.88f;
			Vector3 localPosition = gameObject.transform.localPosition;
			gameObject.transform.localPosition = new Vector3(localPosition.x, localPosition.y - 160 * _gridItems.Count, localPosition.z);
			gameObject.GetComponent<UIDragScrollView>().scrollView = _scrollView;
			gameObject.GetComponent<StoreChapter>().Init(chapter);
			_gridItems.Add(gameObject);
		}
		_uiGrid.Reposition();
	}

	private void FillMagicSection()
	{
		foreach (GameObject gridItem in _gridItems)
		{
			UnityEngine.Object.DestroyImmediate(gridItem);
		}
		_gridItems.Clear();
		// The Magic section lists the bikes first, followed by the magic entries.
		foreach (Bike bike in StoreData.Instance.GetBikes())
		{
			GameObject gameObject = GameObjectUtils.Instantiate(_storeBikePrefab, _uiGrid.transform, Vector3.zero, Vector3.zero);
			gameObject.name = bike.Name;
			gameObject.transform.localScale = Vector3.one * 0.88f;
			Vector3 localPosition = gameObject.transform.localPosition;
			gameObject.transform.localPosition = new Vector3(localPosition.x, localPosition.y - 160 * _gridItems.Count, localPosition.z);
			gameObject.GetComponent<UIDragScrollView>().scrollView = _scrollView;
			gameObject.GetComponent<StoreBike>().Init(bike);
			_gridItems.Add(gameObject);
		}
		// Magic entries whose skill is at level 5 are set aside here and added only after every
		// other entry, so they sort to the bottom. For example, with only Shield at level 5 the
		// Shield row comes last.
		List<Magic> maxedMagic = new List<Magic>();
		PlayerSkills currentPlayerSkills = GameStatisticNew.Instance.CurrentPlayerSkills;
		foreach (Magic magic in StoreData.Instance.GetMagic())
		{
			switch (magic.Type)
			{
			case SkillType.Magnet:
				if (currentPlayerSkills.MagnetLevel == 5)
				{
					maxedMagic.Add(magic);
					// Skips creating the row in this pass; the set-aside entry is built in the
					// loop further down.
					continue;
				}
				break;
			case SkillType.Shield:
				if (currentPlayerSkills.ShieldLevel == 5)
				{
					maxedMagic.Add(magic);
					continue;
				}
				break;
			case SkillType.TimeWarp:
				if (currentPlayerSkills.TimeWarpLevel == 5)
				{
					maxedMagic.Add(magic);
					continue;
				}
				break;
			case SkillType.CrystalEnhancement:
				if (currentPlayerSkills.CrystalEnhancementLevel == 5)
				{
					maxedMagic.Add(magic);
					continue;
				}
				break;
			case SkillType.Flight:
				if (currentPlayerSkills.FlightLevel == 5)
				{
					maxedMagic.Add(magic);
					continue;
				}
				break;
			}
			// Reached by any entry below level 5, and by any skill type the switch does not list.
			GameObject magicItem = GameObjectUtils.Instantiate(_storeMagicPrefab, _uiGrid.transform, Vector3.zero, Vector3.zero);
			magicItem.name = magic.Name;
			magicItem.transform.localScale = Vector3.one * 0.88f;
			Vector3 magicPosition = magicItem.transform.localPosition;
			magicItem.transform.localPosition = new Vector3(magicPosition.x, magicPosition.y - 160 * _gridItems.Count, magicPosition.z);
			magicItem.GetComponent<UIDragScrollView>().scrollView = _scrollView;
			magicItem.GetComponent<StoreMagic>().Init(magic);
			_gridItems.Add(magicItem);
		}
		foreach (Magic item in maxedMagic)
		{
			GameObject maxedItem = GameObjectUtils.Instantiate(_storeMagicPrefab, _uiGrid.transform, Vector3.zero, Vector3.zero);
			maxedItem.name = item.Name;
			maxedItem.transform.localScale = Vector3.one * 0.88f;
			Vector3 maxedPosition = maxedItem.transform.localPosition;
			maxedItem.transform.localPosition = new Vector3(maxedPosition.x, maxedPosition.y - 160 * _gridItems.Count, maxedPosition.z);
			maxedItem.GetComponent<UIDragScrollView>().scrollView = _scrollView;
			maxedItem.GetComponent<StoreMagic>().Init(item);
			_gridItems.Add(maxedItem);
		}
		_uiGrid.Reposition();
	}

	public void Show()
	{
		// One parms object fades both this panel and the back-button panel to full alpha over 0.8
		// s.
		TweenParms tweenParms = new TweenParms();
		tweenParms.Prop("alpha", 1);
		HOTween.To(GetComponent<UIPanel>(), 0.8f, tweenParms);
		HOTween.To(_menuStoreBtnBack.GetComponent<UIPanel>(), 0.8f, tweenParms);
		TweenParms chestParms = new TweenParms();
		// Brings the chest down to its on-screen spot at (27, 430), with EaseOutBack overshooting
		// slightly before it settles.
		chestParms.Prop("localPosition", new Vector3(27f, 430f, 0f));
		chestParms.Ease(EaseType.EaseOutBack);
		HOTween.To(_chest, 1f, chestParms);
		TweenParms panelNameParms = new TweenParms();
		// Slides the title bar to y = 436. The x value is taken from the transform's world
		// position.
		panelNameParms.Prop("localPosition", new Vector3(_panelName.position.x, 436f, 0f));
		panelNameParms.Ease(EaseType.EaseOutCubic);
		HOTween.To(_panelName, 1f, panelNameParms);
	}

	public void Hide()
	{
		TweenParms tweenParms = new TweenParms();
		// Reverses Show: both panels fade to alpha 0, and the chest and title bar move up to y =
		// 700.
		tweenParms.Prop("alpha", 0);
		HOTween.To(GetComponent<UIPanel>(), 0.8f, tweenParms);
		HOTween.To(_menuStoreBtnBack.GetComponent<UIPanel>(), 0.8f, tweenParms);
		TweenParms chestParms = new TweenParms();
		chestParms.Prop("localPosition", new Vector3(_chest.position.x, 700f, 0f));
		chestParms.Ease(EaseType.EaseOutBack);
		HOTween.To(_chest, 1f, chestParms);
		TweenParms panelNameParms = new TweenParms();
		panelNameParms.Prop("localPosition", new Vector3(_panelName.position.x, 700f, 0f));
		panelNameParms.Ease(EaseType.EaseInCubic);
		HOTween.To(_panelName, 1f, panelNameParms);
	}
}
