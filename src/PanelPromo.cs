/*
 * Shows one store item at a time in a promo panel. Each enable rebuilds the list from unlocked
 * dresses, locked costumes, locked bikes and magic not at level 5. Crystal packs are added when
 * that list holds at most one entry, and a random item is shown first. ShowItem dispatches on the
 * item's runtime type. Each Show method destroys the previous instance, instantiates the matching
 * prefab under the first child, and initializes its store component. The arrow handlers step
 * through the list and wrap around at either end.
 */
using System;
using System.Collections.Generic;
using CytaVan;
using CytaVan.Core;
using UnityEngine;
using Draretec.Domain;

public class PanelPromo : MonoBehaviour
{
	public enum ItemType
	{
		None,
		Magnet,
		Shield,
		TimeWarp,
		x2,
		Flight,
		IAPPartOne
	}

	[SerializeField]
	private GameObject _storeMagicPrefab;

	[SerializeField]
	private GameObject _storeCostumePrefab;

	[SerializeField]
	private GameObject _storeDressPrefab;

	[SerializeField]
	private GameObject _storeBikePrefab;

	[SerializeField]
	private GameObject _storeCrystalPackPrefab;

	/// <summary>
	/// Rebuilt on every enable; the arrow handlers index into it with _currentIndex.
	/// </summary>
	private List<StoreItem> _items;
	/// <summary>
	/// The single prefab instance on display; each Show method destroys it before creating the
	/// next.
	/// </summary>
	private GameObject _current;
	private int _currentIndex;

	#region MonoBehaviour callbacks

	void Start()
	{}

	void OnEnable()
	{
		UpdateUI();
	}
	#endregion

	#region Private methods

	private void UpdateUI()
	{
		_items = new List<StoreItem>();

		// Dresses are taken when unlocked, whereas costumes and bikes below are taken only while
		// still locked.
		foreach (Dress d in StoreData.Instance.GetDresses())
		{
			if (d.IsUnlocked)
			{
				_items.Add(d);
			}
		}

		foreach (Costume c in StoreData.Instance.GetCostumes())
		{
			if (!c.IsUnlocked)
			{
				_items.Add(c);
			}
		}

		foreach (Bike b in StoreData.Instance.GetBikes())
		{
			if (!b.IsUnlocked)
			{
				_items.Add(b);
			}
		}

		foreach (Magic m in GetUnupgradedMagic())
		{
			_items.Add(m);
		}

		// Crystal packs fill in when the other sources yield zero or one item.
		if (_items.Count <= 1) 
		{
			foreach (CrystalPack p in StoreData.Instance.GetCrystalPacks()) 
			{
				_items.Add(p);
			}
		}

		// Picks the starting item at random between index 0 and the last index.
		_currentIndex = NGUITools.RandomRange(0, _items.Count - 1);
		
		ShowItem(_items[_currentIndex]);

	}

	/// <summary>
	/// Type checks run in the order Dress, Costume, Bike, Magic, CrystalPack; an item matching none
	/// of them leaves the current display unchanged.
	/// </summary>
	private void ShowItem(StoreItem item)
	{
		if (item is Dress)
		{
			ShowDress((Dress)item);
			return;
		}

		if (item is Costume)
		{
			ShowCostume((Costume)item);
			return;
		}

		if (item is Bike)
		{
			ShowBike((Bike)item);
			return;
		}
		
		
		if (item is Magic)
		{
			ShowMagic((Magic)item);
			return;
		}

		if (item is CrystalPack) 
		{
			ShowCrystalPack((CrystalPack)item);
			return;
		}
	}

	private void ShowMagic(Magic m)
	{
		if (_current != null)
		{
			Destroy(_current);
		}

		// Instantiates under the panel's first child with Vector3.zero for both vector arguments,
		// then names the instance after the item, scales it to 0.88 and initializes it.
		var prefab = GameObjectUtils.Instantiate(
			_storeMagicPrefab,
			transform.GetChild(0),
			Vector3.zero,
			Vector3.zero);

		prefab.name = m.Name;
		prefab.transform.localScale = Vector3.one*0.88f;
		prefab.GetComponent<StoreMagic>().Init(m);

		_current = prefab;

	}

	private void ShowCostume(Costume c)
	{
		if (_current != null)
		{
			Destroy(_current);
		}

		// Same steps as ShowMagic, using the costume prefab and StoreCostume component.
		var prefab = GameObjectUtils.Instantiate(
			_storeCostumePrefab,
			transform.GetChild(0),
			Vector3.zero,
			Vector3.zero);
		
		prefab.name = c.Name;
		prefab.transform.localScale = Vector3.one*0.88f;
		prefab.GetComponent<StoreCostume>().Init(c);

		_current = prefab;
	}

	private void ShowBike(Bike b)
	{
		if (_current != null)
		{
			Destroy(_current);
		}

		var prefab = GameObjectUtils.Instantiate(
			_storeBikePrefab,
			transform.GetChild(0),
			Vector3.zero,
			Vector3.zero);

		prefab.name = b.Name;
		prefab.transform.localScale = Vector3.one*0.88f;
		prefab.GetComponent<StoreBike>().Init(b);

		_current = prefab;
	}

	private void ShowDress(Dress d)
	{

		if (_current != null)
		{
			Destroy(_current);
		}

		var prefab = GameObjectUtils.Instantiate(
			_storeDressPrefab,
			transform.GetChild(0),
			Vector3.zero,
			Vector3.zero);

		prefab.name = d.Name;
		prefab.transform.localScale = Vector3.one*0.88f;
		prefab.GetComponent<StoreDress>().Init(d);

		_current = prefab;
	}

	private void ShowCrystalPack(CrystalPack p) 
	{

		if (_current != null)
		{
			Destroy(_current);
		}

		var prefab = GameObjectUtils.Instantiate(
			_storeCrystalPackPrefab,
			transform.GetChild(0),
			Vector3.zero,
			Vector3.zero);

		prefab.name = p.Name;
		prefab.transform.localScale = Vector3.one * 0.88f;
		prefab.GetComponent<StoreCrystalPack>().Init(p);

		_current = prefab;
	}
	#endregion

	#region Clickable

	public void OnLeftArrowClick()
	{
        MonoSingleton<GameAnalytics>.Instance.TrackTapOnSwitchShopBtnInStart(0);

		try
		{
			// Stepping below 0 makes the indexer throw and the catch wraps to the last item: with
			// 3 items, index 0 becomes -1, throws, and index 2 is shown.
			_currentIndex--;
			ShowItem(_items[_currentIndex]);
		}
		catch
		{
			_currentIndex = _items.Count - 1;
			ShowItem(_items[_currentIndex]);
		}
	}

	public void OnRightArrowClick()
	{
        MonoSingleton<GameAnalytics>.Instance.TrackTapOnSwitchShopBtnInStart(1);
		try
		{
			// Stepping past the last index throws, and the catch wraps back to index 0.
			_currentIndex++;			
			ShowItem(_items[_currentIndex]);
		}
		catch
		{
			_currentIndex = 0;		
			ShowItem(_items[_currentIndex]);
		}
	}

	#endregion
	
	/// <summary>
	/// Gets the magic skills that are not yet at the maximum level
	/// </summary>
	/// <returns>The upgradable magic.</returns>
	private List<Magic> GetUnupgradedMagic()
	{
		List<Magic> result = new List<Magic>();

		GameStatisticNew gameStat = GameStatisticNew.Instance;

		foreach (var magic in StoreData.Instance.GetMagic())
		{
			// A type with no case keeps level 0 and so is included.
			int magicLevel = 0;
			switch (magic.Type)
			{
				case SkillType.Magnet:
					magicLevel = gameStat.CurrentPlayerSkills.MagnetLevel;
					break;
				case SkillType.Shield:
					magicLevel = gameStat.CurrentPlayerSkills.ShieldLevel;
					break;
				case SkillType.TimeWarp:
					magicLevel = gameStat.CurrentPlayerSkills.TimeWarpLevel;
					break;
				case SkillType.CrystalEnhancement:
					magicLevel = gameStat.CurrentPlayerSkills.CrystalEnhancementLevel;
					break;
				case SkillType.Flight:
					magicLevel = gameStat.CurrentPlayerSkills.FlightLevel;
					break;
				default:
					Debug.Log("This will never happen :) Only if you have old StoreData.txt in your cache");
					break;
			}

			// Any level other than exactly 5 counts as not yet maxed.
			if (magicLevel != 5)
			{
				result.Add(magic);
			}
		}

		return result;
	}

}
