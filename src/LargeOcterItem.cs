/*
 * Fills an item tile. Price and sale badge are set at once, while a coroutine downloads the image
 * in the background.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LargeOcterItem : MonoBehaviour
{
    public RawImage ItemImage;
    public GameObject SaleIcon;
    public Text Price;

    public void Init(string imageUrl, bool onSale, string price)
    {
        WWW www = new WWW(imageUrl);

        StartCoroutine(_loadImage(www));
        SaleIcon.SetActive(onSale);
        Price.text = price;
    }

    private IEnumerator _loadImage(WWW www)
    {
        yield return www;

        // The texture is assigned only if the request reports no error; the request is disposed
        // either way.
        if (string.IsNullOrEmpty(www.error))
        {
            ItemImage.texture = www.texture;
        }
        www.Dispose();
    }
}
