/*
 * Shows whether an item is on the shopping list. Init stores the flag and sets the label when one
 * is assigned, then SetActive tints the heart and hides the add icon for listed items.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddToWishlistButton : MonoBehaviour
{
    public bool InWishlist;

    public Image HeartImage;
    public GameObject AddIcon;
    public Text ButtonText;
    public Color Active;
    public Color Inactive;

    public void Init(bool value)
    {
        InWishlist = value;

        if(ButtonText != null)
        {
            ButtonText.text = !InWishlist ? "ADD TO SHOPPING LIST" : "REMOVE FROM SHOPPING LIST";
        }
        

        SetActive(InWishlist);
    }

    private void SetActive(bool value)
    {
        HeartImage.color = !value ? Inactive : Active;
        // The add icon shows only while the item is not listed.
        AddIcon.SetActive(!value);
    }
}
