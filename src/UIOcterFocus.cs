/*
 * A detail screen for one shop product. _setData fills the sale and price texts and clears the
 * name fields. It then either asks Octer for the product's detail data behind a load screen, or
 * uses data the product already holds. _onOcterReturn fills the brand and store names and starts a
 * coroutine that downloads the main image and sizes the image to it. The texture is destroyed on
 * clean.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIOcterFocus : UIBase
{
    [Header("Images")]
    public RawImage ItemImage;
    public Image SaleImage;

    [Header("Text")]
    public Text SaleText;
    public Text PriceText;
    public Text ProductManufacturer;
    
    public Text ProductName;

    [Header("Misc")]
    public OcterProductDesc Description;
    
    private OcterProduct _item;
    private string _purchaseUrl;
    private Texture _itemTexture;

    public override string GetScreenName()
    {
        return AnalyticStringData.SCREEN_SHOPPING_FOCUS;
    }

    public void PurchaseItem()
    {
        Application.OpenURL(_item.BuyUrl );

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PURCHASE_PRODUCT, GetScreenName());
    }

    public void OnBack()
    {
        UIManager.Instance.ShowPrevious();
        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PREVIOUS, GetScreenName());
    }

    public void OnDescription()
    {
        // Toggles the description. An open description closes; a closed one opens, with this
        // method as its callback, so closing from the panel runs the same toggle.
        if (Description.gameObject.activeInHierarchy)
        {
            Description.gameObject.SetActive(false);
        }
        else
        {
            Description.Show(_item.OcterProductData.ProductDesc, OnDescription);
            FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_SHOW_SHOPPING_DESC, GetScreenName());
        }
    }

    protected override void _setData(params object[] args)
    {
        base._setData(args);
        _item = args[0] as OcterProduct;
        SaleImage.gameObject.SetActive(_item.OnSale);
        SaleText.gameObject.SetActive(_item.OnSale);
        SaleText.text = _item.GetPriceListString();
        PriceText.text = _item. GetPriceString();
        // The name fields are cleared first, so the previous product's text does not show while
        // the details load.
        ProductName.text = string.Empty;
        ProductManufacturer.text = string.Empty;
        Description.gameObject.SetActive(false);

        if(_item.OcterProductData == null)
        {
            Octer.Instance.RequestProductImages(_onOcterReturn, _onOcterFail, _item);
            UIManager.Instance.LoadScreen.Show();
        }
        else
        {
            _onOcterReturn(_item);
        }
       
    }

    private IEnumerator LoadImage(string imageUrl)
    {
        // When a texture is already held, the coroutine waits one frame, then downloads anyway and
        // replaces the reference.
        if(_itemTexture != null)
        {
            yield return null;
        }

        WWW www = new WWW(imageUrl);   
        // Yielding the WWW object resumes the coroutine only after the download has finished.
        yield return www;
        _itemTexture = www.texture;
        // The image takes the texture's pixel size; for example, a 600×800 download gives a
        // 600×800 image.
        ItemImage.rectTransform.sizeDelta = new Vector2(_itemTexture.width, _itemTexture.height);
        ItemImage.texture = _itemTexture;
    }

    protected override void _onClean()
    {
        base._onClean();
        // The downloaded texture is destroyed and the image cleared, so no reference to it
        // remains.
        Destroy(_itemTexture);
        ItemImage.texture = null;
    }

    private void _onOcterReturn(OcterProduct data)
    {
        StartCoroutine( LoadImage(data.OcterProductData.WebMainURL));
        ProductManufacturer.text = _item.OcterProductData.BrandName;
        ProductName.text = _item.OcterProductData.StoreName;

        // The load screen closes here on both paths: when details arrive, and when they were
        // already present.
        UIManager.Instance.LoadScreen.Hide();
    }

    private void _onOcterFail()
    {
        UIManager.Instance.LoadScreen.Hide();
        UIManager.Instance.ShowWishList(false, false);
    }
}
