using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// Shows one store product with its picture; the buy button asks the store for it and the result
/// goes to onSuccess or onFail.
/// </summary>
public class PurchasePanel : MonoBehaviour
{
    public Text Title;
    public Text Description;
    public Text Price;
    public Image ProductImage;

    private Product _product;
    private Action _onSuccess;
    private Action _onFail;

    public void SetProduct(Product product, Sprite image, Action onSuccess, Action onFail)
    {
        _product = product;
        _onSuccess = onSuccess;
        _onFail = onFail;

        Title.text = product.metadata.localizedTitle;
        Description.text = product.metadata.localizedDescription;
        Price.text = product.metadata.localizedPriceString;
        ProductImage.sprite = image;
    }

    public void Buy()
    {
        FacebookAnalytics.ItemPurchasedProgress(FacebookAnalytics.PurchaseProgress.SecondClick);
        MonoSingletonPersistent<UIManager>.Instance.ToggleLoadingScreen(true);
        IAPManager.Instance.BuyProductID(_product.definition.id, _onSuccess, _onFail);
    }
}
