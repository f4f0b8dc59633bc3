/*
 * Shows one product's purchase offer. Show activates the screen, hides the templates and destroys
 * previously shown panels. It then clones the contour template for the contouring product or the
 * look template for any other id. The clone receives the store product, a sprite and the success
 * and failure handlers. Success runs the stored action, hides the screen, logs progress and turns
 * off the loading screen; failure only hides the screen and turns off loading.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StylePurchaseScreen : MonoBehaviour
{
    public LookPurchasePanel LookTemplate;
    public BundlePurchasePanel BundleTemplate;
    public ContourPurchasePanel ContourTemplate;
    public RectTransform Content;

    [Header("Purchase Sprites")]
    public Sprite ImgNatural;
    public Sprite ImgEvening;
    public Sprite ImgBridal;
    public Sprite ImgContour;

    private Action _onPurchase;

    public void Show(string productID, Action onPurchase)
    {
        gameObject.SetActive(true);

        // The templates are deactivated before _clean, which destroys only active children, so
        // templates placed under Content survive.
        LookTemplate.gameObject.SetActive(false);
        BundleTemplate.gameObject.SetActive(false);
        ContourTemplate.gameObject.SetActive(false);

        _clean();

        _onPurchase = onPurchase;
        PurchasePanel panel = _displayProduct(productID);
        panel.SetProduct(IAPManager.Instance.GetProduct(productID), _getImage(productID), _onSuccess, _onFail);
    }

    public void Back()
    {
        gameObject.SetActive(false);
    }

    private void _onSuccess()
    {
        // Invoked without a null check, so Show must receive a non-null action.
        _onPurchase();
        gameObject.SetActive(false);

        FacebookAnalytics.ItemPurchasedProgress(FacebookAnalytics.PurchaseProgress.ThirdClick);
        MonoSingletonPersistent<UIManager>.Instance.ToggleLoadingScreen(false);
    }

    private void _onFail()
    {
        gameObject.SetActive(false);
        MonoSingletonPersistent<UIManager>.Instance.ToggleLoadingScreen(false);
    }

    private PurchasePanel _displayProduct(string id)
    {
        PurchasePanel instance;

        switch (id)
        {
            case IAPManager.PurchaseID_Contouring:
                instance = Instantiate<ContourPurchasePanel>(ContourTemplate);
                // The session flag is set when the contour offer is displayed, not when it is
                // bought.
                UserData.Current.Session.IsFirstContour = true;
                break;

            default:
                instance = Instantiate<LookPurchasePanel>(LookTemplate);
                break;
        }

        instance.gameObject.transform.SetParent(Content.transform);
        // Scale is reset after reparenting, since SetParent keeps the world transform and would
        // otherwise carry the canvas scale into the local scale.
        instance.gameObject.transform.localScale = Vector3.one;
        instance.gameObject.SetActive(true);

        return instance;
    }

    private Sprite _getImage(string productID)
    {
        switch (productID)
        {
            case IAPManager.PurchaseID_Contouring:
                return ImgContour;

            case IAPManager.PurchaseID_BridalStyle:
                return ImgBridal;

            case IAPManager.PurchaseID_EveningStyle:
                return ImgEvening;

            case IAPManager.PurchaseID_NaturalStyle:
                return ImgNatural;
        }

        // Unrecognised product ids get no sprite.
        return null;
    }

    private void _clean()
    {
        // Children are collected first and destroyed afterwards, because destroying them while
        // iterating Content.transform would change the list being walked.
        List<GameObject> items = new List<GameObject>();
        foreach (Transform child in Content.transform)
        {
            if (child.gameObject.activeInHierarchy)
            {
                items.Add(child.gameObject);
            }
        }

        items.ForEach(child => { DestroyImmediate(child); });
    }
}
