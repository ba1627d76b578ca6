/*
 * Runs a showroom screen where the player browses suits and transformations, previews them on the
 * player model, and unlocks them with crystals or an in-app purchase. Awake creates the model and
 * links the view, and Start turns each model object into a view element. While enabled, the
 * controller listens to the game statistics singleton and redraws the entry for the selected
 * object whenever crystals, suit or transformation change. Show picks an initial selection,
 * OnItemSelect previews and selects items, and Hide applies the choice to the player builder or
 * asks for confirmation first. The PlayerPrefs key "firstShowroomLaunch" is set by any selection
 * change, purchase or crystal buy, and it changes what Show preselects and what Hide applies.
 */
using CytaVan;
using CytaVan.Core;
using Player;
using UnityEngine;
using Draretec.Domain;

public class ShowroomController : MonoBehaviour, IClosable
{
    /// <summary>
    /// Assigned in the inspector; Awake dereferences it at once, so it must be set on the
    /// component.
    /// </summary>
    [SerializeField] private ShowroomView _view;

    /// <summary>
    /// Holds the showroom objects and the current selection; the selection is set by Show or
    /// OnItemSelect and cleared to null by Hide.
    /// </summary>
    private ShowroomModel _model;
    private PlayerController _player;

    /// <summary>
    /// Set in Show and cleared at the very start of Hide, before Hide decides whether to show the
    /// quit confirmation.
    /// </summary>
    private bool _isOpen;
    /// <summary>
    /// Raised by OnItemSelect, both for a new selection and for a repeated click on the selected
    /// item.
    /// </summary>
    public event System.Action OnUIUpdated;

    public ShowroomModel Model { get { return _model; } }
    public bool IsOpen { get { return _isOpen; } }

    /// <summary>
    /// Awake runs before Start, so the model already exists when Start walks its objects.
    /// </summary>
    private void Awake()
    {
        _model = new ShowroomModel();
        _view.SetController(this);
        _player = MenuFacade.Instance.View.PlayerController;
    }

    private void Start()
    {
        // Elements are added in the model's enumeration order, which sets their order in the grid.
        foreach (var obj in _model.ShowroomObjects )
        {
            _view.AddElement(obj, this);
        }

        // Layout is redone half a second later rather than immediately after adding the elements.
        _view.RepositionWithDelay(.5f);
    }

    /// <summary>
    /// Each subscription is paired with an unsubscription in OnDisable using the same method group,
    /// so a disabled showroom stops reacting.
    /// </summary>
    private void OnEnable()
    {
        GameStatisticNew.Instance.OnTotalCrystalsChanged += OnTotalCrystalsChangedEvent;
        GameStatisticNew.Instance.OnSuitChanged += OnSuitChangedEvent;
        GameStatisticNew.Instance.OnTransformationChanged += OnTransformationChangedEvent;
    }

    private void OnDisable()
    {
        GameStatisticNew.Instance.OnTotalCrystalsChanged -= OnTotalCrystalsChangedEvent;
        GameStatisticNew.Instance.OnSuitChanged -= OnSuitChangedEvent;
        GameStatisticNew.Instance.OnTransformationChanged -= OnTransformationChangedEvent;
    }

    /// <summary>
    /// All three handlers ignore their argument and only refresh the selected entry.
    /// </summary>
    private void OnTransformationChangedEvent(PTransformation tr)
    {
        UpdateUI();
    }

    private void OnSuitChangedEvent(PSuit suit)
    {
        UpdateUI();
    }

    private void OnTotalCrystalsChangedEvent()
    {
        UpdateUI();
    }

    /// <summary>
    /// Only the view item whose object is the current selection is redrawn; if no item matches,
    /// nothing is redrawn.
    /// </summary>
    public void UpdateUI()
    {
        foreach (var item in _view.ShowroomItems)
        {
            if (item.Object == _model.SelectedObject)
            {
                _view.UpdateUI(item);
                break;
            }
        }
    }

    /// <summary>
    /// Up passes true to MoveGrid, while down relies on its default argument.
    /// </summary>
    public void OnArrowUpClick() 
    {
        _view.MoveGrid(true);
    }

    public void OnArrowDownClick() 
    {
        _view.MoveGrid();
    }

    public void Show() 
    {
        _isOpen = true;
        _view.Show();
        _view.StartArrowsTween();
        // Registering as the current popup is undone by Close, which removes it before hiding.
        PopupManager.Instance.SetCurrentPopup(this);
        MenuFacade.Instance.View.ShowShowroomOpening(true);

        // Without the launch key, only the Bloomix transformation item is preselected. With it,
        // the item matching the stored suit (player in suit) or stored transformation (player in
        // flight) is chosen. If several items match, the last one keeps the selection.
        foreach (var item in _view.ShowroomItems ) 
        {
            if (!PlayerPrefs.HasKey("firstShowroomLaunch")) 
            {
                if (item.Object.Transformation == PTransformation.Bloomix) 
                {
                    _model.SelectedObject = item.Object;
                    item.OnSelect();
                    _view.MoveGrid();
                }
            }
            else 
            {
                // Selecting the same suit again pushes the stored value back into the statistics.
                if (_player.View.Builder.PlayerState == PlayerBuilder.CurrentPlayerState.InSuit && 
                    item.Object.Suit == GameStatisticNew.Instance.Player.SelectedSuit) 
                {
                    _model.SelectedObject = item.Object;
                    item.OnSelect();
                    GameStatisticNew.Instance.SelectSuit(_model.SelectedObject.Suit);
                    _view.MoveGrid(true);
                }

                if (_player.View.Builder.PlayerState == PlayerBuilder.CurrentPlayerState.InFlight && 
                    item.Object.Transformation == GameStatisticNew.Instance.Player.SelectedTransformation) 
                {
                    _model.SelectedObject = item.Object;
                    item.OnSelect();
                    GameStatisticNew.Instance.SelectTransformation(_model.SelectedObject.Transformation);
                    _view.MoveGrid();
                }
            }
        }

        GameAnalytics.LogScreen("ShowRoom");
    }

    public void Hide() 
    {
        _isOpen = false;
        
        foreach (var item in _view.ShowroomItems) 
        {
            if (item.Object == _model.SelectedObject) 
            {
                // A locked suit or transformation under preview makes the first Hide call open the
                // confirmation and return without hiding; once the confirmation is open, these
                // checks pass and Hide continues.
                if (item.Object.Suit != PSuit.None && 
                    !GameStatisticNew.Instance.IsSuitUnlocked(item.Object.Suit) &&
                    !_view.IsShowroomConfirmOpen) 
                {
                    _view.ShowQuitConfirm();
                    return;
                }

                if (item.Object.Transformation != PTransformation.None &&
                    !_view.IsShowroomConfirmOpen &&
                    !GameStatisticNew.Instance.IsTransformationUnlocked(item.Object.Transformation)) 
                {
                    _view.ShowQuitConfirm();
                    return;
                }

                // Restores the stored suit, which OnItemSelect only updates for unlocked suits, so
                // a previewed locked suit is replaced.
                if (item.Object.Suit != PSuit.None) 
                {
                    _player.View.Builder.SetSuit(GameStatisticNew.Instance.Player.SelectedSuit);
                } 

                if (item.Object.Transformation != PTransformation.None &&
                    PlayerPrefs.HasKey("firstShowroomLaunch")) 
                {
                    _player.View.Builder.SetTransformation(GameStatisticNew.Instance.Player.SelectedTransformation);
                }

                // Before the first launch key exists, the player is returned to the Bloomix
                // transformation.
                if (!PlayerPrefs.HasKey("firstShowroomLaunch"))
                {
                    _player.View.Builder.SetTransformation(PTransformation.Bloomix);
                }
                
                // Clearing the selection forces the next Show to pick again.
                _model.SelectedObject = null;
                item.OnDeselect();
                break;
            }
        }

        GameAnalytics.LogScreen("MainMenu");
        
        _view.Hide();
        _view.StopArrowsTween();
        MenuFacade.Instance.View.ShowShowroomOpening(false);
    }

    public void OnItemSelect(ShowroomItem item) 
    {
        // Clicking the already selected item only refreshes and notifies, with no animation or
        // sound.
        if (item.Object == _model.SelectedObject) 
        {
            if (OnUIUpdated != null) 
            {
                OnUIUpdated();
            }
            UpdateUI();
            return;
        }

        // A transformation-only item has Suit None, so picking it clears the stored suit; likewise
        // a suit item clears the stored transformation.
        if (item.Object.Suit == PSuit.None) 
        {
            PlayerPrefs.SetInt("firstShowroomLaunch", 1);
            GameStatisticNew.Instance.SelectSuit(item.Object.Suit);
        }

        if (item.Object.Transformation == PTransformation.None) 
        {
            PlayerPrefs.SetInt("firstShowroomLaunch", 1);
            GameStatisticNew.Instance.SelectTransformation(item.Object.Transformation);
        }

        // The previous object decides the animation: suit to suit plays ShowroomTrigger, anything
        // else to a suit plays FlightToIdle.
        ShowroomObject oldObj = _model.SelectedObject;
        _model.SelectedObject = item.Object;

        if (_model.SelectedObject.Suit != PSuit.None) 
        {
            if (oldObj.Suit != PSuit.None)
            {
                _player.View.Animator.PlayAnimation(
                    PlayerAnimation.ShowroomTrigger, 
                    false
                );
            }
            else 
            {
                _player.View.Animator.PlayAnimation(
                    PlayerAnimation.FlightToIdle, 
                    false
                );
            }
            
            // The suit swap is delayed half a second after the animation starts.
            StartCoroutine(GameUtils.Waiting(.5f, () => 
            {
                _player.View.Builder.SetSuit(item.Object.Suit);
            }));

            // Locked suits are shown on the model but not stored as the selection.
            if (GameStatisticNew.Instance.IsSuitUnlocked(_model.SelectedObject.Suit)) 
            {
                GameStatisticNew.Instance.SelectSuit(_model.SelectedObject.Suit);
            }
        }

        if (item.Object.Transformation != PTransformation.None) 
        {
            if (oldObj.Transformation != PTransformation.None) 
            {
                _player.View.Animator.PlayAnimation(
                    PlayerAnimation.ShowroomTrigger, 
                    false
                );
            } 
            else 
            {
                // Coming from a non-transformation item, IdleToFlight plays first and
                // ShowroomTrigger follows one second later.
                _player.View.Animator.PlayAnimation(
                    PlayerAnimation.IdleToFlight, 
                    false
                );

                HOTweenUtility.TweenTimer(1f, () => 
                {
                    _player.View.Animator.PlayAnimation(
                        PlayerAnimation.ShowroomTrigger,
                        false
                    );
                });
            }
            
            StartCoroutine(GameUtils.Waiting(.5f, () => 
            {
                _player.View.Builder.SetTransformation(item.Object.Transformation);
            }));

            // As with suits, only unlocked transformations become the stored selection.
            if (GameStatisticNew.Instance.IsTransformationUnlocked(_model.SelectedObject.Transformation)) 
            {
                GameStatisticNew.Instance.SelectTransformation(_model.SelectedObject.Transformation);
            }
        }

        var src = SoundManager.PlaySFX("Transformation");
        if (src != null) 
        {
            // A spatial blend of 0 makes Unity play the clip as 2D, ignoring the listener's
            // position.
            src.spatialBlend = 0f;
        }

        _view.ShowroomEffect.Play();
        _view.UpdateUI(item);
        _view.RotatePlayerToCamera();

        if (OnUIUpdated != null) 
        {
            OnUIUpdated();
        }
    }

    public void OnBtnIAPClick() 
    {
        // The Regal suit skips the store purchase; its button goes through OnBtnIAPCrystalsClick
        // instead.
        if (_model.SelectedObject.Suit != PSuit.Regal) 
        {
            PurchaseContext.Instance.PurchaseProduct(
                _model.SelectedObject.ProductId, 
                OnSuccessPurchase
            );
        }
    }

    public void OnBtnIAPCrystalsClick() 
    {
        if (_model.SelectedObject.Suit == PSuit.Regal) 
        {
            _view.BuyLackingCrystals();
        }
    }

    /// <summary>
    /// Called by the purchase context after success; suits are checked before transformations, and
    /// the else branch only refreshes.
    /// </summary>
    private void OnSuccessPurchase()
    {
        PlayerPrefs.SetInt("firstShowroomLaunch", 1);

        if (_model.SelectedObject.Suit != PSuit.None) 
        {
            GameStatisticNew.Instance.BuySuit(_model.SelectedObject.Suit);
            GameStatisticNew.Instance.SelectSuit(_model.SelectedObject.Suit);
            StoreData.Instance.BuyCostume(_model.SelectedObject.Suit);
        }
        else if (_model.SelectedObject.Transformation != PTransformation.None) 
        {
            GameStatisticNew.Instance.BuyTransformation(_model.SelectedObject.Transformation);
            GameStatisticNew.Instance.SelectTransformation(_model.SelectedObject.Transformation);
            StoreData.Instance.BuyTransformation(_model.SelectedObject.Transformation);
        }
        else 
        {
            UpdateUI();
        }
    }

    /// <summary>
    /// Toggles the selection: if the selected suit is already the stored one, None is stored,
    /// otherwise the suit is stored. The same applies to transformations.
    /// </summary>
    public void OnEnableSliderClick() 
    {
        if (_model.SelectedObject.Suit != PSuit.None) 
        {
            GameStatisticNew.Instance.SelectSuit(
                _model.SelectedObject.Suit == GameStatisticNew.Instance.GetSelectedSuit() ? PSuit.None : _model.SelectedObject.Suit
            );
        }
        else if (_model.SelectedObject.Transformation != PTransformation.None) 
        {
            GameStatisticNew.Instance.SelectTransformation(
                _model.SelectedObject.Transformation == GameStatisticNew.Instance.GetSelectedTransformation() ? PTransformation.None : _model.SelectedObject.Transformation
            );
        }
        else 
        {
            UpdateUI();
        }
    }

    public void OnBtnBuyClick() 
    {
        // Finds the view item for the current selection so its price and button can be used.
        ShowroomItem curItem = null;
        foreach (var item in _view.ShowroomItems) 
        {
            if (item.Object == _model.SelectedObject) 
            {
                curItem = item;
                break;
            }
        }

        // For example, with 120 crystals and a price of 200, the IAP button is shown and nothing
        // is deducted; with 250, 50 crystals remain after the purchase.
        if (GameStatisticNew.Instance.TotalCrystals < curItem.Object.CrystalPrice)
        {
            _view.ShowIAPBtn(curItem);
            return;
        }

        // Crystals are deducted before the item is granted and selected.
        GameStatisticNew.Instance.TotalCrystals -= curItem.Object.CrystalPrice;

        PlayerPrefs.SetInt("firstShowroomLaunch", 1);
        
        if (curItem.Object.Suit != PSuit.None) 
        {
            GameStatisticNew.Instance.BuySuit(curItem.Object.Suit);
            GameStatisticNew.Instance.SelectSuit(curItem.Object.Suit);
            StoreData.Instance.BuyDress(curItem.Object.Suit);

            UpdateUI();
        }
        else if (curItem.Object.Transformation != PTransformation.None) 
        {
            GameStatisticNew.Instance.BuyTransformation(curItem.Object.Transformation);
            GameStatisticNew.Instance.SelectTransformation(curItem.Object.Transformation);
            StoreData.Instance.BuyTransformation(curItem.Object.Transformation);

            UpdateUI();
        }
    }

    public void Close()
    {
        // The popup is removed first; Hide may still stop at the quit confirmation and leave the
        // view visible.
        PopupManager.Instance.RemoveCurrentPopup();
        Hide();
    }
}
