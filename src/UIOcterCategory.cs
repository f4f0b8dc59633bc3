/*
 * A product info screen for one wishlist item. _setData shows the item's name and description, its
 * sprite or object render, and whether it is in the wishlist. Toggling flips that flag, writes it
 * to the user's wishlist, saves the user data and logs an add or a remove. ShowOcterPage opens the
 * shopping screen with the item's Octer data.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOcterCategory : UIBase
{  
    public Text Title;
    public Text Description;
    public RawImage RenderImage;
    
    public bool InWishlist;
    public AddToWishlistButton AddButton;
    public RenderManager.ERenderSize RenderSize;
    private WishListItem _item;
    private ProductDataItem _dataItem;

    public override string GetScreenName()
    {
        return AnalyticStringData.SCREEN_PRODUCT_INFO;
    }
    public void ShowOcterPage()
    {
        UIManager.Instance.ShowWishListOcter(false, true, _item.DataItem.OcterData);

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_OCTER, GetScreenName());
    }

    public void OnBack()
    {
        UIManager.Instance.ShowPrevious();  
        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PREVIOUS, GetScreenName());
    }

    protected override void _setData(params object[] args)
    {
        base._setData(args);
        _item = args[0] as WishListItem;
        _dataItem = _item.DataItem;

        Title.text = _item.DataItem.Name;
        Description.text = _item.DataItem.Description;
      
        if(RenderManager.Instance.IsSprite(_item.DataItem.ID))
        {
            RenderImage.texture = RenderManager.Instance.GetSprite(_item.DataItem.ID);
        }
        else
        {
            RenderImage.texture = RenderManager.Instance.GetObjectRender(_item.DataItem.ID, RenderSize);
        }
        
        // This local flag starts as a copy of the item's state. Toggling changes the flag and the
        // user data, not _item.InWishlist.
        InWishlist = _item.InWishlist;
        AddButton.Init(InWishlist);
    }

    public void ToggleWishlistAvailablity()
    {
        InWishlist = !InWishlist;
        AddButton.Init(InWishlist);
        UserData.Current.Data.UpdateWishList(_dataItem, InWishlist);
        UserData.Current.SaveData();
        // The event follows the new state: now off logs a remove, and now on logs an add.
        var act = (!InWishlist) ? AnalyticStringData.BUTTON_ID_REMOVE_FROM_WISHLIST : AnalyticStringData.BUTTON_ID_ADD_TO_WISHLIST;
        FacebookAnalytics.ButtonClicked(act, GetScreenName());
    }
}
