/*
 * Builds the rows of a scrolling NGUI store list for one section at a time and animates the two
 * arrow sprites beside it. UpdateUI lights the matching page sprite and calls one fill method.
 * That method destroys every row in _gridItems, creates a prefab per store item from StoreData,
 * places each 160 units below the previous one, links its drag to _scrollView and hands it the
 * item. _gridItems is the shared record of live rows, and its count drives both the row offsets
 * and the scroll distance in PlayScrollAnimation. StartArrowsTween and StopArrowsTween share two
 * cached sequences, so stopping pauses them and starting again restarts them rather than building
 * new ones.
 */
using System;
using System.Collections.Generic;
using CytaVan.Core;
using Holoville.HOTween;
using UnityEngine;
using Draretec.Domain;


public class GameStoreView : MonoBehaviour
{
    [SerializeField]
    private UIScrollView _scrollView;

    [SerializeField]
    private UICenterOnChild _centerOnChild;

    [SerializeField]
    private UIGrid _uiGrid;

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
    private GameObject _storeMagicPrefab;

    [SerializeField]
    private GameObject _storeBikePrefab;

    /// <summary>
    /// Page indicator sprites; UpdateUI indexes 0, 1 and 2, so the array needs at least three
    /// entries.
    /// </summary>
    [SerializeField]
    private UISprite[] _pages;

    /// <summary>
    /// Looping sequences built once by StartArrowsTween; null until its first call.
    /// </summary>
    private Sequence _scaleTween;

    private Sequence _colorTween;

    /// <summary>
    /// Rows currently in the grid, in placement order; each fill method destroys and clears them
    /// before adding new ones.
    /// </summary>
    private List<GameObject> _gridItems = new List<GameObject>();

    /// <summary>
    /// Both sequences follow one timeline: wait 1 s, pulse the left arrow with six 0.3 s yoyo loops
    /// (1.8 s), wait 2 s, pulse the right arrow the same way, then wait 4 s, about 10.6 s a cycle,
    /// repeated without end. They use time-scale independent updates, so they keep running while
    /// Time.timeScale is zero.
    /// </summary>
    public void StartArrowsTween()
    {
        // Reusing the existing sequences means repeated calls rewind them instead of stacking new
        // tweens on the same arrows.
        if( _scaleTween != null && _colorTween != null)
        {
            _scaleTween.Restart();
            _colorTween.Restart();
            return;
        }

        Sequence s = new Sequence(new SequenceParms().UpdateType(UpdateType.TimeScaleIndependentUpdate));
        s.AppendInterval(1);
        // The left arrow's x scale is negative to mirror the sprite, and the pulse target keeps
        // that sign.
        s.Append(HOTween.To(_leftArrow, 0.3f, new TweenParms().Prop("localScale", new Vector3(-1.2f, 1.2f)).Ease(EaseType.EaseInOutSine).Loops(6, LoopType.Yoyo)));
        s.AppendInterval(2);
        s.Append(HOTween.To(_rightArrow, 0.3f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f)).Ease(EaseType.EaseInOutSine).Loops(6, LoopType.Yoyo)));
        s.AppendInterval(4);
        // A loop count of -1 repeats the sequence indefinitely.
        s.loops = -1;
        s.Play();
        _scaleTween = s;

        Sequence s1 = new Sequence(new SequenceParms().UpdateType(UpdateType.TimeScaleIndependentUpdate));
        s1.AppendInterval(1);
        s1.Append(HOTween.To(_leftArrow.GetComponent<UISprite>(), 0.3f, new TweenParms().Prop("color", new Color(255, 251, 0)).Ease(EaseType.EaseInOutSine).Loops(6, LoopType.Yoyo)));
        s1.AppendInterval(2);
        s1.Append(HOTween.To(_rightArrow.GetComponent<UISprite>(), 0.3f, new TweenParms().Prop("color", new Color(255, 251, 0)).Ease(EaseType.EaseInOutSine).Loops(6, LoopType.Yoyo)));
        s1.AppendInterval(4);
        s1.loops = -1;
        s1.Play();
        _colorTween = s1;
    }

    /// <summary>
    /// Pauses the sequences without discarding them, so the next StartArrowsTween restarts them. It
    /// then snaps both arrows to their resting size and white colour, since a pause can leave them
    /// mid-pulse.
    /// </summary>
    public void StopArrowsTween()
    {
        if( _scaleTween != null )
        {
            _scaleTween.Pause();
        }

        if( _colorTween != null )
        {
            _colorTween.Pause();
        }

        // Negative x keeps the left arrow mirrored, matching the sign its tween uses.
        _leftArrow.localScale = new Vector3(-0.8f, 0.8f, 0.8f);
        _rightArrow.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        _leftArrow.GetComponent<UISprite>().color = new Color(255, 255, 255);
        _rightArrow.GetComponent<UISprite>().color = new Color(255, 255, 255);
    }

    /// <summary>
    /// Springs the panel up by 160 per row beyond the first two, using strength 300. When that
    /// finishes, it springs the panel to y = -120 with a slow strength of 1. With five rows the
    /// first target is 160 × 3 = 480; with one row it is -160.
    /// </summary>
    public void PlayScrollAnimation()
    {
        SpringPanel.Begin(gameObject, Vector3.up * (160 * (_gridItems.Count - 2)), 300).onFinished = delegate() {
            SpringPanel.Begin(gameObject, Vector3.up * (-120), 1);
        };
    }

    /// <summary>
    /// Every page sprite is switched off first so only the chosen section's page ends up lit. A
    /// section without a case, such as Chapters, leaves all pages off and the existing rows
    /// untouched.
    /// </summary>
    public void UpdateUI(StoreSection section)
    {
        foreach(UISprite sprite in _pages)
        {
            sprite.spriteName = "page_off";
        }

        switch(section)
        {
            case StoreSection.Clothing:
                _pages[0].spriteName = "page_on";
                FillClothingSection();
                break;
            case StoreSection.Magic:
                _pages[1].spriteName = "page_on";
                FillMagicSection();
                break;
            case StoreSection.Crystals:
                _pages[2].spriteName = "page_on";
                FillCrystalsSection();
                break;
        }
    }

    private void FillClothingSection()
    {
        // DestroyImmediate removes the old rows now rather than at the end of the frame, so they
        // are gone before the new rows are added and the grid repositions.
        foreach(GameObject go in _gridItems)
        {
            GameObject.DestroyImmediate(go);
        }

        _gridItems.Clear();

        foreach(Dress dress in StoreData.Instance.GetDresses())
        {
            // This check does not depend on the dress, so in Endless levels no dress rows are
            // created at all and costumes start at offset zero.
            if( LevelSettings.Instance.CurrentLevelType == LevelType.Endless )
                continue;
            GameObject go = GameObjectUtils.Instantiate(_storeDressPrefab, _uiGrid.transform);
            go.name = dress.Name;
            go.transform.localScale = Vector3.one * 0.88f;
            Vector3 savedPos = go.transform.localPosition;
            // The offset grows by 160 per row already placed: the third row (count 2) sits 320
            // below the prefab's own position.
            go.transform.localPosition = new Vector3(savedPos.x, savedPos.y - 160 * _gridItems.Count, savedPos.z);
            go.GetComponent<UIDragScrollView>().scrollView = _scrollView;
            go.GetComponent<StoreDress>().Init(dress);
            _gridItems.Add(go);
        }

        foreach(Costume costume in StoreData.Instance.GetCostumes())
        {
            GameObject go = GameObjectUtils.Instantiate(_storeCostumePrefab, _uiGrid.transform);
            go.name = costume.Name;
            go.transform.localScale = Vector3.one * 0.88f;
            Vector3 savedPos = go.transform.localPosition;
            go.transform.localPosition = new Vector3(savedPos.x, savedPos.y - 160 * _gridItems.Count, savedPos.z);
            go.GetComponent<UIDragScrollView>().scrollView = _scrollView;
            go.GetComponent<StoreCostume>().Init(costume);
            _gridItems.Add(go);
        }

        foreach(Transformation trans in StoreData.Instance.GetTransformations())
        {
            GameObject go = GameObjectUtils.Instantiate(_storeTransformationPrefab, _uiGrid.transform);
            go.name = trans.Name;
            go.transform.localScale = Vector3.one * 0.88f;
            Vector3 savedPos = go.transform.localPosition;
            go.transform.localPosition = new Vector3(savedPos.x, savedPos.y - 160 * _gridItems.Count, savedPos.z);
            go.GetComponent<UIDragScrollView>().scrollView = _scrollView;
            go.GetComponent<StoreTransformationNew>().Init(trans);
            _gridItems.Add(go);
        }

            // Flags the NGUI grid to lay out its children again on its next update.
            _uiGrid.repositionNow = true;
    }

    /// <summary>
    /// Same rebuild pattern as the clothing section, with one row per crystal pack.
    /// </summary>
    private void FillCrystalsSection()
    {
        foreach(GameObject go in _gridItems)
        {
            GameObject.DestroyImmediate(go);
        }

        _gridItems.Clear();

        foreach(CrystalPack pack in StoreData.Instance.GetCrystalPacks())
        {
            GameObject go = GameObjectUtils.Instantiate(_storeCrystalPackPrefab, _uiGrid.transform);
            go.name = pack.Name;
            go.transform.localScale = Vector3.one * 0.88f;
            Vector3 savedPos = go.transform.localPosition;
            go.transform.localPosition = new Vector3(savedPos.x, savedPos.y - 160 * _gridItems.Count, savedPos.z);
            go.GetComponent<UIDragScrollView>().scrollView = _scrollView;
            go.GetComponent<StoreCrystalPack>().Init(pack);
            _gridItems.Add(go);
        }

        _uiGrid.repositionNow = true;
    }

    private void FillMagicSection()
    {
        foreach(GameObject go in _gridItems)
        {
            GameObject.DestroyImmediate(go);
        }

        _gridItems.Clear();

        // Collects magic whose skill is already at level 5 so those rows are placed after all the
        // others.
        List<Magic> CurrentLevelMagics = new List<Magic>();
        PlayerSkills playerSkills = GameStatisticNew.Instance.CurrentPlayerSkills;

        // In Endless levels bikes come before all magic rows; otherwise they are appended at the
        // end of this method.
        if (LevelSettings.Instance.CurrentLevelType == LevelType.Endless)
        {
            PlaceBikes();
        }

        foreach (Magic magic in StoreData.Instance.GetMagic())
        {
            // A matching skill at level 5 defers the item through continue. Any other level, or a
            // type with no case, falls through and the item is placed immediately. For example,
            // with Shield at 5 and Magnet at 2, Magnet is placed in list order and Shield comes
            // after every non-maxed item.
            switch (magic.Type)
            {
                case SkillType.Magnet:
                    if(playerSkills.MagnetLevel == 5)
                    {
                        CurrentLevelMagics.Add(magic);
                        continue;
                    }
                    break;
                case SkillType.Shield:
                    if (playerSkills.ShieldLevel == 5)
                    {
                        CurrentLevelMagics.Add(magic);
                        continue;
                    }
                    break;
                case SkillType.TimeWarp:
                    if (playerSkills.TimeWarpLevel == 5)
                    {
                        CurrentLevelMagics.Add(magic);
                        continue;
                    }
                    break;
                case SkillType.CrystalEnhancement:
                    if (playerSkills.CrystalEnhancementLevel == 5)
                    {
                        CurrentLevelMagics.Add(magic);
                        continue;
                    }
                    break;
                case SkillType.Flight:
                    if (playerSkills.FlightLevel == 5)
                    {
                        CurrentLevelMagics.Add(magic);
                        continue;
                    }
                    break;
            }

            GameObject go = GameObjectUtils.Instantiate(_storeMagicPrefab, _uiGrid.transform);
            go.name = magic.Name;
            go.transform.localScale = Vector3.one * 0.88f;
            Vector3 savedPos = go.transform.localPosition;
            go.transform.localPosition = new Vector3(savedPos.x, savedPos.y - 160 * _gridItems.Count, savedPos.z);
            go.GetComponent<UIDragScrollView>().scrollView = _scrollView;
            go.GetComponent<StoreMagic>().Init(magic);
            _gridItems.Add(go);
        }

        foreach (Magic magic in CurrentLevelMagics)
        {
            GameObject go = GameObjectUtils.Instantiate(_storeMagicPrefab, _uiGrid.transform);
            go.name = magic.Name;
            go.transform.localScale = Vector3.one * 0.88f;
            Vector3 savedPos = go.transform.localPosition;
            go.transform.localPosition = new Vector3(savedPos.x, savedPos.y - 160 * _gridItems.Count, savedPos.z);
            go.GetComponent<UIDragScrollView>().scrollView = _scrollView;
            go.GetComponent<StoreMagic>().Init(magic);
            _gridItems.Add(go);
        }

        if (LevelSettings.Instance.CurrentLevelType != LevelType.Endless)
        {
            PlaceBikes();
        }

        _uiGrid.repositionNow = true;
    }

    /// <summary>
    /// Adds rows without clearing _gridItems or repositioning the grid. Offsets continue from the
    /// rows already placed, and the caller must set repositionNow.
    /// </summary>
    private void PlaceBikes()
    {
        foreach (Bike bike in StoreData.Instance.GetBikes())
        {
            GameObject go = GameObjectUtils.Instantiate(_storeBikePrefab, _uiGrid.transform);
            go.name = bike.Name;
            go.transform.localScale = Vector3.one * 0.88f;
            Vector3 savedPos = go.transform.localPosition;
            go.transform.localPosition = new Vector3(savedPos.x, savedPos.y - 160 * _gridItems.Count, savedPos.z);
            go.GetComponent<UIDragScrollView>().scrollView = _scrollView;
            go.GetComponent<StoreBike>().Init(bike);
            _gridItems.Add(go);
        }
    }
}
