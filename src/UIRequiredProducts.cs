/*
 * Screen listing the tools and consumables a tutorial stage needs, two per page, each of which can
 * be toggled on the wish list. _setData builds the list from the tracker's steps, merging repeats
 * by product ID and collecting each step's look colour for the mannequin's skin tone, then records
 * which products the user already owns. _onShow starts the mannequin build for the stage and shows
 * the first page. Paging past either end leads on to the tutorials or back to the stage overview,
 * but only after the build callback has set _mannequinBuilt.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRequiredProducts : UIBase
{
    public RequiredProductHandler Handler;
    public Button PreviousBtn;
    public Text TitleText;

    private TutorialTracker _tracker;
    private int _index;

    private ProductHandlerData[] _products;

    private IEnumerator _coroutine;
    private bool _mannequinBuilt;

    public override string GetScreenName()
    {
        return AnalyticStringData.SCREEN_REQUIRED_PRODUCTS;
    }

    /// <summary>
    /// The page count is the product count halved and rounded up, so 5 products give pages 0 to 2.
    /// Stepping past the last page puts the index back and opens the tutorials only if the
    /// mannequin is built; until then the tap only logs the click.
    /// </summary>
    public void OnNext()
    {
        _index++;
        if (_index >= Mathf.CeilToInt((_products.Length / 2.0f)))
        {
            _index--;
            if (_mannequinBuilt)
            {
                MonoSingletonPersistent<UIManager>.Instance.ShowTutorials(false, false, _tracker, UserData.Current.Data.GetActiveMannequin());
            }
        }
        else
        {
            _displayProducts();
        }
        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_NEXT, GetScreenName());
    }

    /// <summary>
    /// Stepping before page 0 clamps the index to 0 and, once the mannequin is built, returns to
    /// the stage overview with the same tracker.
    /// </summary>
    public void OnPrevious()
    {
        _index--;
        if (_index < 0)
        {
            _index = 0;
            if (_mannequinBuilt)
            {
                MonoSingletonPersistent<UIManager>.Instance.ShowStageOverview(false, false, _tracker);
            }
        }
        else
        {
            _displayProducts();
        }
        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PREVIOUS, GetScreenName());
    }

    public void OnMenu()
    {
        MonoSingletonPersistent<UIManager>.Instance.ShowMainMenu(false, true);
        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_MAIN_MENU, GetScreenName());
    }

    #region UIBase Methods
    protected override void _onShow()
    {
        base._onShow();
        TitleText.text = _tracker.CurrentStage.StageName;

        _mannequinBuilt = false;
        // Builds the mannequin from the stage's lowest reveal index. _onMannequinBuilt sets the
        // flag that allows this screen to be left.
        _coroutine = MonoSingletonPersistent<MannequinController>.Instance.MakeupEffects.InitStage(_tracker.GetRevealIndex(_tracker.CurrentStage.StageID), _onMannequinBuilt);
        StartCoroutine(_coroutine);

        PreviousBtn.gameObject.SetActive(_tracker.HasPrevious());
        MonoSingletonPersistent<UIManager>.Instance.CleanStack();
        _displayProducts();

        // In a first session the wish-list instructions come first. The contouring popup is shown
        // only while IsFirstContour is set, and the flag is cleared right after.
        if (UserData.Current.Session.FirstSession && UserData.Current.Session.IsFirstRequiredProducts)
        {
            MonoSingletonPersistent<UIManager>.Instance.ShowInstructionsPopup("Got / Get Intructions",
                AudioData.Current.GetAudio(StringIDs.ID_AUDIO_HOW_TO_USE_REQUIRED_ITEMS).Audio,
                InstructionsPopup.InstructionType.WishList, null);
        }
        else if (_tracker.CurrentStage.StageID == StringIDs.ID_STAGE_CONTOURING && UserData.Current.Session.IsFirstContour)
        {
            MonoSingletonPersistent<UIManager>.Instance.ShowInstructionsPopup("Contouring Intructions", AudioData.Current.GetAudio(StringIDs.ID_AUDIO_HOW_TO_USE_CONTOURING).Audio, InstructionsPopup.InstructionType.Contour, null);
            UserData.Current.Session.IsFirstContour = false;
        }
    }

    protected override void _init()
    {
        base._init();
        _index = 0;
    }

    protected override void _setData(params object[] args)
    {
        base._setData(args);

        // The tracker must be the first argument; the product list is built from its Steps and
        // Look.
        _tracker = args[0] as TutorialTracker;
        _loadProducts(_filterProducts());
        if (_tracker.Session == TutorialTracker.SessionType.Trial)
        {
            FacebookAnalytics.TrialProgress("Required Products Screen");
        }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Page _index covers products 2*_index and 2*_index+1. With 5 products, page 2 holds only
    /// index 4, so the second slot gets null. With no products the build flag is set and OnNext
    /// runs: 1 &gt;= ceil(0) = 0, so the index returns to 0 and the tutorials open at once.
    /// </summary>
    private void _displayProducts()
    {
        if (_products.Length > (_index * 2) + 1)
        {
            Handler.SetProducts(_products[_index * 2], _products[(_index * 2) + 1], _onProductSelected);
        }
        else if (_products.Length != 0)
        {
            Handler.SetProducts(_products[_index * 2], null, _onProductSelected);
        }
        else
        {
            _mannequinBuilt = true;
            OnNext();
        }
    }

    private void _onProductSelected(ProductHandlerData product)
    {
        UserData.Current.Data.UpdateWishList(product.Product, product.IsOnWishlist);
        // IsOnWishlist already holds the state after the toggle.
        string ev = (!product.IsOnWishlist) ? AnalyticStringData.BUTTON_ID_REMOVE_FROM_WISHLIST : AnalyticStringData.BUTTON_ID_ADD_TO_WISHLIST;
        FacebookAnalytics.ButtonClicked(ev, GetScreenName());
    }

    /// <summary>
    /// Ownership is checked by exact runtime type: consumables against the user's Consumables and
    /// tools against the user's Tools. The bool records whether the user already has the product.
    /// </summary>
    private void _loadProducts(List<ProductDataItem> products)
    {
        _products = new ProductHandlerData[products.Count];
        UserDataItem userData = UserData.Current.Data;

        for (int i = 0; i < products.Count; i++)
        {
            if (products[i].GetType() == typeof(MakeupConsumableDataItem))
            {
                if (userData.Consumables.Contains(products[i] as MakeupConsumableDataItem))
                {
                    _products[i] = new ProductHandlerData(products[i], true);
                }
                else
                {
                    _products[i] = new ProductHandlerData(products[i], false);
                }
            }
            else if (products[i].GetType() == typeof(MakeupToolDataItem))
            {
                if (userData.Tools.Contains(products[i] as MakeupToolDataItem))
                {
                    _products[i] = new ProductHandlerData(products[i], true);
                }
                else
                {
                    _products[i] = new ProductHandlerData(products[i], false);
                }
            }
        }
    }

    /// <summary>
    /// Each step puts its tool in slot 0 and its consumable in slot 1, and the array is replaced
    /// after every step so slots don't carry over. The first time a product ID is seen, the product
    /// item's Colors are cleared. Every step that uses the product then adds its colour, so a brush
    /// used in two steps ends with two colours.
    /// </summary>
    private List<ProductDataItem> _filterProducts()
    {
        Color colour;
        ProductDataItem[] stepProducts = new ProductDataItem[2];
        MannequinDataItem mannequin = UserData.Current.Data.GetActiveMannequin();
        Dictionary<string, ProductDataItem> items = new Dictionary<string, ProductDataItem>();

        for (int i = 0; i < _tracker.Steps.Count; i++)
        {
            if (_tracker.Steps[i].Tool != null)
            {
                stepProducts[0] = _tracker.Steps[i].Tool;
            }

            if (_tracker.Steps[i].Consumable != null)
            {
                stepProducts[1] = _tracker.Steps[i].Consumable;
            }

            for (int j = 0; j < stepProducts.Length; j++)
            {
                if (stepProducts[j] != null)
                {
                    colour = _tracker.Look.LookColours.GetColour(mannequin.SkinColour.Tone, _tracker.Steps[i].ColourPropertyID);

                    if (!items.ContainsKey(stepProducts[j].ID))
                    {
                        items.Add(stepProducts[j].ID, stepProducts[j]);
                        items[stepProducts[j].ID].Colors.Clear();
                    }

                    items[stepProducts[j].ID].AddColour(colour);
                }

            }

            stepProducts = new ProductDataItem[2];
        }

        return items.Values.ToList();
    }

    /// <summary>
    /// Callback from the InitStage coroutine; it also stops the handheld activity indicator.
    /// </summary>
    private void _onMannequinBuilt()
    {
        _mannequinBuilt = true;
        Handheld.StopActivityIndicator();
    }
    #endregion
}
