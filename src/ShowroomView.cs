/*
 * Renders the showroom. It fills a scrollable grid with items, slides panels in and out, pulses
 * the scroll arrows, and shows the selected item's name, description and price. It also decides
 * whether the buy section or the unlocked section is visible. Selection arrives through UpdateUI,
 * which caches the item for later refreshes. When the player lacks crystals, ShowIAPBtn works out
 * the shortfall and picks the smallest pack that covers it. BuyLackingCrystals buys that same pack
 * and, on success, calls the controller's buy handler. While enabled, the view listens to the
 * static crystal-purchase event and redraws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CytaVan.Core;
using Holoville.HOTween;
using UnityEngine;
using Draretec.Domain;
using Player;

public class ShowroomView : MonoBehaviour
{
	#region Inspector

    [SerializeField]
    private CytaVan.PurchasingBehaviour _purchaseIAP;

	[SerializeField]
	private GameObject _showroomItemPrefab;

	[SerializeField]
	private ShowroomConfirm _quitConfirmPopup;

	[SerializeField]
	private Transform _chest;

	[SerializeField]
	private UISprite _chestSprite;

	[SerializeField]
	private UILabel _totalCrystals;

	[SerializeField]
	private GameObject _panelRight;

	[SerializeField]
	private GameObject _panelBtnBack;

	[SerializeField]
	private GameObject _postament;

	[SerializeField]
	private UILabel _panelName;

	[SerializeField]
	private UIGrid _uiGrid;

	[SerializeField]
	private Transform _upArrow;

	[SerializeField]
	private Transform _downArrow;

	[SerializeField]
	private UIScrollView _uiScrollView;

	[SerializeField]
	private UICenterOnChild _uiCenterOnChild;

	[SerializeField]
	private UILabel _selectedItemName;

	[SerializeField]
	private UILabel _selectedItemDescription;

	[SerializeField]
	private UILabel _selectedItemPrice;

	[SerializeField]
	private GameObject _btnBuy;

	[SerializeField]
	private UILabel _btnBuyItemPrice;

    [SerializeField]
    private GameObject _btnIAPBuy;

    [SerializeField]
    private UILabel _lblIAPPrice;

    [SerializeField]
    private UILabel _lblIAPCrystals;

	[SerializeField]
	private GameObject _unlockedSection;

	[SerializeField]
	private GameObject _buySection;

    [SerializeField]
    private TBDragView _playerDragView;

    [SerializeField]
    private ParticleSystem _showroomEffect;

    public ParticleSystem ShowroomEffect
    {
        get { return _showroomEffect; }
    }

	#endregion

	#region Fields
		
	private ShowroomController _controller;

	/// <summary>
	/// Grid item transforms in insertion order; MoveGrid and Reposition index into this list by
	/// position.
	/// </summary>
	private List<Transform> _gridItems;

    private List<ShowroomItem> _showroomItems;

    public List<ShowroomItem> ShowroomItems
    {
        get { return _showroomItems; }
    }

    [SerializeField]
    private CytaVan.UISwitcher _enableSlider;

    /// <summary>
    /// The last item passed to UpdateUI. ShowQuitConfirm and OnCrystalsPurchased reuse it, so
    /// UpdateUI must have run before either is called.
    /// </summary>
    ShowroomItem _item;

    /// <summary>
    /// Crystal shortfall from the last ShowIAPBtn call. If ShowIAPBtn never ran, it stays 0 and
    /// BuyLackingCrystals picks the 500 pack.
    /// </summary>
    int _crystals;

	#endregion

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable stops the static event from reaching a
        // disabled view.
        CytaVan.PurchasingBehaviour.OnPurchaseCoinsSuccessEvent += OnCrystalsPurchased;
    }

    private void OnDisable()
    {
        CytaVan.PurchasingBehaviour.OnPurchaseCoinsSuccessEvent -= OnCrystalsPurchased;
    }

	void Awake()
	{
		// The lists are created here, so AddElement must not run before this object's Awake.
		_gridItems = new List<Transform>();
		_showroomItems = new List<ShowroomItem>();
    }

	public void SetController(ShowroomController controller)
	{
		_controller = controller;
	}

	public bool IsShowroomConfirmOpen
	{

		get { return _quitConfirmPopup.IsOpen; }
	}

    #region TWEENS

    Sequence _scaleTween;

    Sequence _colorTween;
    
    public void StartArrowsTween()
	{
        // The sequences are built once and restarted on later calls, so repeated calls do not
        // stack extra endless tweens.
        if (_scaleTween != null && _colorTween != null)
        {
            _scaleTween.Restart();
            _colorTween.Restart();
            return;
        }
				
        var arrowsScaleTween = new Sequence();
        arrowsScaleTween.AppendInterval(1f);
        arrowsScaleTween.Append(HOTween.To(_upArrow, 0.3f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f)).Ease(EaseType.EaseInOutSine).Loops(6, LoopType.Yoyo)));
        arrowsScaleTween.AppendInterval(2f);
        arrowsScaleTween.Append(HOTween.To(_downArrow, 0.3f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f)).Ease(EaseType.EaseInOutSine).Loops(6, LoopType.Yoyo)));
        arrowsScaleTween.AppendInterval(4f);
        // The whole sequence repeats forever: a 1 s wait, six 0.3 s yoyo pulses on the up arrow, a
        // 2 s wait, the same pulses on the down arrow, then a 4 s wait.
        arrowsScaleTween.loops = -1;
        arrowsScaleTween.Play();
		_scaleTween = arrowsScaleTween;
			
		var arrowsColorTween = new Sequence();
        arrowsColorTween.AppendInterval(1f);
        arrowsColorTween.Append(HOTween.To(_upArrow.GetComponent<UISprite>(), 0.3f, new TweenParms().Prop("color", new Color(255, 251, 0)).Ease(EaseType.EaseInOutSine).Loops(6, LoopType.Yoyo)));
        arrowsColorTween.AppendInterval(2f);
        arrowsColorTween.Append(HOTween.To(_downArrow.GetComponent<UISprite>(), 0.3f, new TweenParms().Prop("color", new Color(255, 251, 0)).Ease(EaseType.EaseInOutSine).Loops(6, LoopType.Yoyo)));
        arrowsColorTween.AppendInterval(4f);
        arrowsColorTween.loops = -1;
        arrowsColorTween.Play();
		_colorTween = arrowsColorTween;
	}

	public void StopArrowsTween()
	{
		// Pausing keeps the sequences so that StartArrowsTween can restart them.
		if (_scaleTween != null)
		{
			_scaleTween.Pause();
		}
		if (_colorTween != null)
		{
            _colorTween.Pause();
		}
						
		// Pausing leaves the arrows wherever the tween stopped, so they are reset to their rest
		// scale and colour.
		_upArrow.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		_downArrow.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		_upArrow.GetComponent<UISprite>().color = new Color(255, 255, 255);
		_downArrow.GetComponent<UISprite>().color = new Color(255, 255, 255);
	}

    #endregion

	public void AddElement(ShowroomObject obj, ShowroomController controller)
	{
		// Each item is parented under the grid and given the shared scroll view, so dragging an
		// item scrolls the list.
		GameObject item = GameObjectUtils.Instantiate(_showroomItemPrefab,  _uiGrid.transform, default(Vector3), default(Vector3));
		item.name = obj.Name;
        item.transform.localScale = Vector3.one * 0.8f;
		item.GetComponent<UIDragScrollView>().scrollView = _uiScrollView;
		item.GetComponent<ShowroomItem>().Init(obj, controller); 
        _showroomItems.Add(item.GetComponent<ShowroomItem>());
		_gridItems.Add(item.transform);
	}

	/// <summary>
	/// Jumps the centred item four positions, clamped to the range 2 to Count-3. With 10 items
	/// centred on index 4, up goes to 2 (0 is clamped) and down goes to 7 (8 is clamped).
	/// </summary>
	public void MoveGrid(bool up)
	{
		
		int index = 0;

		int maxIndex = _gridItems.Count-3;

		int borderIndex = 2;

		if (up == true)
		{
			index = _gridItems.IndexOf(_uiCenterOnChild.centeredObject.transform) - 4;

			if (index < borderIndex)
			{
				index = borderIndex;
			}
		}
		else
		{
			  
			index = _gridItems.IndexOf(_uiCenterOnChild.centeredObject.transform) + 4;

			if (index > maxIndex)
			{
				index = maxIndex;
			}
		}

		// Centering is switched on only around the explicit CenterOn call and switched off again
		// straight after.
		_uiCenterOnChild.enabled = true;
		
		_uiCenterOnChild.CenterOn(_gridItems[index]);

        _uiCenterOnChild.enabled = false;
	}

	/// <summary>
	/// Asks the grid to re-lay out, then after the delay centres on the third item. At least three
	/// items must exist, or the index throws when the delay ends.
	/// </summary>
	public void RepositionWithDelay(float delay)
	{
		_uiCenterOnChild.enabled = true;
		
		StartCoroutine(Reposition(delay));

		_uiGrid.repositionNow = true;
	}

	IEnumerator Reposition(float delay)
	{
		yield return new WaitForSeconds(delay);
			
		_uiCenterOnChild.CenterOn(_gridItems[2]);

		_uiCenterOnChild.enabled = false;
	}

	#region View States

	/// <summary>
	/// Mirrors Hide, with the same 0.8 s durations, the opposite position targets, and alpha 1
	/// instead of 0.
	/// </summary>
	public void Show()
	{
        // UI input is disabled for the 0.8 s of the transition and re-enabled by a timer.
        var uiCam = FindObjectOfType<UICamera>();
        uiCam.enabled = false;

        HOTweenUtility.TweenTimer(0.8f, () =>
        {
            uiCam.enabled = true;
        });

		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(0, 0));

		HOTween.To(_panelRight.transform, 0.8f, parms);

		parms.Prop("localPosition", new Vector3(0, -510));
		HOTween.To(transform, 0.8f, parms);

		parms.Prop("localPosition", new Vector3(0, -0.828f, _postament.transform.localPosition.z));
		HOTween.To(_postament.transform, 0.8f, parms);

		TweenParms alphaParms = new TweenParms();
		alphaParms.Prop("alpha", 1);

		HOTween.To(_panelBtnBack.GetComponent<UIPanel>(), 0.8f, alphaParms);
		HOTween.To(_panelName, 0.8f, alphaParms);

		TweenParms chestParms = new TweenParms();
		chestParms.Prop("localPosition", new Vector3(27, 430, 0));
		chestParms.Ease(EaseType.EaseOutBack);
		HOTween.To(_chest, 1f, chestParms);

        // Dragging to rotate the player is allowed only while the showroom is shown.
        _playerDragView.enabled = true;
	}

	public void Hide()
	{
        var uiCam = FindObjectOfType<UICamera>();
        uiCam.enabled = false;

        HOTweenUtility.TweenTimer(0.8f, () =>
        {
            uiCam.enabled = true;
        });

        TweenParms parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(250, 0));

		HOTween.To(_panelRight.transform, 0.8f, parms);

		parms.Prop("localPosition", new Vector3(0, -1100));
		HOTween.To(transform, 0.8f, parms);

		parms.Prop("localPosition", new Vector3(0, -4, _postament.transform.localPosition.z));
		HOTween.To(_postament.transform, 0.8f, parms);

		TweenParms alphaParms = new TweenParms();
		alphaParms.Prop("alpha", 0);

		HOTween.To(_panelBtnBack.GetComponent<UIPanel>(), 0.8f, alphaParms);
		HOTween.To(_panelName, 0.8f, alphaParms);

		TweenParms chestParms = new TweenParms();
		chestParms.Prop("localPosition", new Vector3(_chest.position.x, 700, 0));
		chestParms.Ease(EaseType.EaseOutBack);
		HOTween.To(_chest, 1f, chestParms);

        _playerDragView.enabled = false;
        
        // Tweens the dragged player transform back to a local Y rotation of 180 over 0.8 s.
        RotatePlayerToCamera();
	}

    public void RotatePlayerToCamera()
    {
        TweenParms parms = new TweenParms();
        parms.Prop("localRotation", new Vector3(0, 180, 0));
        HOTween.To(_playerDragView.transform, 0.8f, parms);
    }

	#endregion

	public void UpdateUI(ShowroomItem item)
	{
        _item = item;

        // A balance of zero or less shows the empty chest sprite.
        if (GameStatisticNew.Instance.TotalCrystals <= 0)
        {
            _chestSprite.spriteName = "chest_empty";
        }
        else
        {
            _chestSprite.spriteName = "chest";
        }

        _totalCrystals.text = GameStatisticNew.Instance.TotalCrystals.ToString();

        _selectedItemName.text = Localization.Instance.GetValueByKey(item.Object.Name);
		_selectedItemDescription.text = Localization.Instance.GetValueByKey(item.Object.Description);
		// A null ProductId is turned into an empty string before the price lookup.
		_selectedItemPrice.text = PurchaseContext.Instance.GetFormattedPrice(item.Object.ProductId ?? string.Empty);

        // Regal is the crystal-priced suit. Once it is unlocked, its unlocked section shows.
        // Otherwise the crystal buy button shows its CrystalPrice, for example 5000.
        if (item.Object.Suit == PSuit.Regal)
        {
            if (GameStatisticNew.Instance.IsSuitUnlocked(PSuit.Regal))
            {
                _buySection.SetActive(!GameStatisticNew.Instance.IsSuitUnlocked(item.Object.Suit));
                _unlockedSection.SetActive(GameStatisticNew.Instance.IsSuitUnlocked(item.Object.Suit));
            }
            else
            {
                _btnBuy.SetActive(true);
                _btnIAPBuy.SetActive(false);

                _btnBuyItemPrice.text = item.Object.CrystalPrice.ToString();
            }
        }
        else
        {
            // Every other item hides the crystal button and shows the store button only when it
            // has a non-empty product id.
            _btnBuy.SetActive(false);

            if (!string.IsNullOrEmpty(item.Object.ProductId))
            {
                _btnIAPBuy.SetActive(true);
            }
            else
            {
                _btnIAPBuy.SetActive(false);
            }

            _lblIAPCrystals.text = Localization.Instance.GetValueByKey("buy_bloomix_text");
            _btnBuyItemPrice.text = Localization.Instance.GetValueByKey("buy_bloomix_text");
        }

		// Suit is checked first, so an item with a suit set never reaches the transformation
		// branch. The slider starts on when this item is the one currently selected.
		if (item.Object.Suit != PSuit.None)
		{
			_buySection.SetActive(!GameStatisticNew.Instance.IsSuitUnlocked(item.Object.Suit));
			_unlockedSection.SetActive(GameStatisticNew.Instance.IsSuitUnlocked(item.Object.Suit));
            _enableSlider.SetStartState(GameStatisticNew.Instance.GetSelectedSuit() == item.Object.Suit);
		}
		else if (item.Object.Transformation != PTransformation.None)
		{
			_buySection.SetActive(!GameStatisticNew.Instance.IsTransformationUnlocked(item.Object.Transformation));
			_unlockedSection.SetActive(GameStatisticNew.Instance.IsTransformationUnlocked(item.Object.Transformation));
            _enableSlider.SetStartState(GameStatisticNew.Instance.GetSelectedTransformation() == item.Object.Transformation);
		}
	}

	public void ShowQuitConfirm()
	{
		// Needs UpdateUI to have cached an item first.
		_quitConfirmPopup.Init(_item.Object, _controller);
	}

    private void OnCrystalsPurchased(int count)
    {
        // Ignores purchases while the controller reports the showroom as closed.
        if (!_controller.IsOpen)
        {
            return;
        }

        // Sets the firstShowroomLaunch preference to 1 after any crystal purchase made while the
        // showroom is open.
        PlayerPrefs.SetInt("firstShowroomLaunch", 1);

        UpdateUI(_item);
    }

    public void ShowIAPBtn(ShowroomItem item)
    {
        _btnIAPBuy.SetActive(true);
        _btnBuy.SetActive(false);

        // Shortfall is the price minus the balance. A price of 5000 with 1200 crystals gives 3800,
        // which falls in the 4500 band. The bounds are inclusive, and a zero or negative shortfall
        // lands in the first band.
        _crystals = item.Object.CrystalPrice - (int)GameStatisticNew.Instance.TotalCrystals;
        if (_crystals <=  500)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.500crystals");
            _lblIAPCrystals.text = "500";
        }
        else if (_crystals <= 1500)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.1500crystals");
            _lblIAPCrystals.text = "1500";
        }
        else if(_crystals <= 2500)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.2500crystals");
            _lblIAPCrystals.text = "2500";
        }
        else if (_crystals <= 4500)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.4500crystals.android");
            _lblIAPCrystals.text = "4500";
        }
        else if (_crystals <= 10000)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.10000crystals");
            _lblIAPCrystals.text = "10000";
        }
        else if (_crystals <= 30000)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.30000crystals");
            _lblIAPCrystals.text = "30000";
        }
        else if (_crystals <= 50000)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.50000crystals");
            _lblIAPCrystals.text = "50000";
        }
        else if (_crystals <= 100000)
        {
            _lblIAPPrice.text = PurchaseContext.Instance.GetFormattedPrice("com.cytavan.draretec.100000crystals");
            _lblIAPCrystals.text = "100000";
        }
        else
        {
            // A shortfall above 100000 matches no pack, so the normal item UI is redrawn instead.
            UpdateUI(item);
        }

    }

    public void BuyLackingCrystals()
    {
        // Uses the same bands as ShowIAPBtn, so the pack bought matches the price label shown. A
        // shortfall over 100000 buys nothing.
        if (_crystals <= 500)
        {
            _purchaseIAP.Buy500Crystalls(OnPurchasingCrystalsSuccess);
        }
        else if (_crystals <= 1500)
        {
            _purchaseIAP.Buy1500Crystalls(OnPurchasingCrystalsSuccess);
        }
        else if (_crystals <= 2500)
        {
            _purchaseIAP.Buy2500Crystalls(OnPurchasingCrystalsSuccess);
        }
        else if (_crystals <= 4500)
        {
            _purchaseIAP.Buy4500Crystalls(OnPurchasingCrystalsSuccess);
        }
        else if (_crystals <= 10000)
        {
            _purchaseIAP.Buy10000Crystalls(OnPurchasingCrystalsSuccess);
        }
        else if (_crystals <= 30000)
        {
            _purchaseIAP.Buy30000Crystalls(OnPurchasingCrystalsSuccess);
        }
        else if (_crystals <= 50000)
        {
            _purchaseIAP.Buy50000Crystalls(OnPurchasingCrystalsSuccess);
        }
        else if (_crystals <= 100000)
        {
            _purchaseIAP.Buy100000Crystalls(OnPurchasingCrystalsSuccess);
        }
    }

    /// <summary>
    /// Once the pack is bought, calls the controller's buy-click handler, as if the player had
    /// pressed buy again.
    /// </summary>
    void OnPurchasingCrystalsSuccess() 
    {
        _controller.OnBtnBuyClick();
    }
}
