/*
 * Shows one product's name and picture. It uses the render manager's sprite when one exists, and
 * otherwise an object render tinted with the product's colours. A click flips the product's
 * wishlist flag, refreshes the add button and reports the same data object to the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RequiredProductPanel : MonoBehaviour
{

    public Text Title;
    public AddToWishlistButton AddButton;
    public RawImage RenderImage;
    public RenderManager.ERenderSize RenderSize;
    private ProductHandlerData _data;
    private Action<ProductHandlerData> _callback;
    

    public void SetProduct(ProductHandlerData product, Action<ProductHandlerData> callback)
    {
        Title.text = product.Product.Name;

        if (RenderManager.Instance.IsSprite(product.Product.ID))
        {
            RenderImage.texture = RenderManager.Instance.GetSprite(product.Product.ID);
        }
        else
        {
            RenderImage.texture = RenderManager.Instance.GetObjectRender(product.Product.ID, RenderSize, product.Product.Colors.ToArray());
        }
        
        

        _data = product;
        _callback = callback;

        AddButton.Init(_data.IsOnWishlist);
    }
    

    public void OnClick()
    {
        // The flag changes on the ProductHandlerData object the caller passed in, so the caller
        // sees the new value through its own reference.
        _data.IsOnWishlist = !_data.IsOnWishlist;
        AddButton.Init(_data.IsOnWishlist);
        _callback(_data);
    }
}
