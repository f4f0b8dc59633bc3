/*
 * Displays one shop product. Init sets the sale badge and price text, then starts a coroutine that
 * downloads the product image. The coroutine sizes the image rect to the texture's pixel size and
 * scales it to fit the container. Clean destroys the downloaded texture and clears it from the
 * image, and ShowOcterFocus opens the product's detail view and logs the click.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OcterItem : MonoBehaviour {

	public RawImage ItemImage;
	public RectTransform ImageContainer;

	public GameObject SaleIcon;
	public Text Price;
	public Color[] Colours;

	private OcterProduct _data;

	private Texture _itemTexture;
	private float _buffer;
	private int _containerWidth;
	private int _containerHeight;

	public RectTransform ImageRect {
		get { return ItemImage.GetComponent<RectTransform> (); }
	}

	public void Init (OcterProduct data) {
		this._data = data;

		StartCoroutine (LoadImage (data.ImageUrl));

		SaleIcon.SetActive (data.OnSale);
		Price.text = data.GetPriceString ();
		// Colours needs at least two entries: index 0 tints regular prices and index 1 tints sale
		// prices.
		Price.color = (!data.OnSale) ? Colours [0] : Colours [1];
	}

	private IEnumerator LoadImage (string imageUrl) {
		if (_itemTexture != null) {
			yield return null;
		}

		WWW www = new WWW (imageUrl);
	
		yield return www;

		if (string.IsNullOrEmpty (www.error)) {
			_itemTexture = www.texture;
			ItemImage.texture = _itemTexture;

			// Sizing to the raw pixel dimensions first gives FitToContainer the texture's true
			// aspect ratio to scale from.
			ImageRect.sizeDelta = new Vector2 (_itemTexture.width, _itemTexture.height);

			FitToContainer (ImageRect);
		}
		// Disposal runs whether or not the download failed, and on failure the image keeps
		// whatever texture it had.
		www.Dispose ();
	}

	public void ShowOcterFocus () {
		UIManager.Instance.ShowOcterFocus(false, true, _data);
		FacebookAnalytics.ButtonClicked (AnalyticStringData.BUTTON_ID_SHOW_OCTER_FOCUS, AnalyticStringData.SCREEN_SHOPPING);
	}

	public void Clean () {
		// The texture is destroyed, and both references are then set to null so nothing keeps
		// pointing at it.
		Destroy (_itemTexture);
		ItemImage.texture = null;
		_itemTexture = null;
	}

	/// <summary>
	/// Euclid's algorithm on integers, e.g. _gCD(400, 200) calls _gCD(200, 0) and returns 200.
	/// </summary>
	int _gCD(int a, int b)
    {
        return (b != 0 ? _gCD(b, a % b) : a);
    }

	/// <summary>
	/// Scales the longer side to match the container's matching side and keeps the aspect ratio.
	/// For example, a 400x200 image in a 200-wide container gives widthDiff 200 and ratio (2,1), so
	/// height drops by 100, giving 200x100; a 100x50 image gives widthDiff -100 and grows to 200x100.
	/// </summary>
	public void FitToContainer (RectTransform targetRect) {
		_containerWidth = (int)ImageContainer.rect.width;
		_containerHeight = (int)ImageContainer.rect.height;

		Vector2 newSize;

		float targetWidth = targetRect.rect.width;
		float targetHeight = targetRect.rect.height;

		// Sizes within _buffer of square fall through to the last branch and keep their current
		// size.
		if (targetWidth > (targetHeight + _buffer)) {
			float widthDiff = targetWidth - _containerWidth;
			Vector2 ratio = GetRatio (targetWidth, targetHeight);

			float diffInHeight = widthDiff / ratio.x;

			float heightToChange = diffInHeight * ratio.y;

			float newWidth = targetWidth - widthDiff;
			float newHeight = targetHeight - heightToChange;

			newSize = new Vector2 (newWidth, newHeight);
		} else if (targetHeight > (targetWidth + _buffer)) {
			float heightDiff = targetHeight - _containerHeight;
			Vector2 ratio = GetRatio (targetWidth, targetHeight);

			float diffInWidth = heightDiff / ratio.y;

			float widthToChange = diffInWidth * ratio.x;

			float newWidth = targetWidth - widthToChange;
			float newHeight = targetHeight - heightDiff;

			newSize = new Vector2 (newWidth, newHeight);

		} else {
			newSize = new Vector2 (targetRect.rect.width, targetRect.rect.height);
		}

		targetRect.sizeDelta = newSize;
	}

	public Vector2 GetRatio (float width, float height) {
		// Sizes are truncated to int for the gcd, so (400, 200) reduces to the ratio (2, 1).
		int gcd = _gCD((int)width, (int)height);

		return new Vector2(width/gcd, height/gcd);
	}
}
