/*
 * Rebuilds the list on every show from the user's wish list. Old rows are destroyed, one row is
 * cloned from the hidden template for each product, and the empty message appears when there are
 * none. Choosing a row opens the category screen and keeps this screen on the back stack.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the products on the user's wish list; choosing one opens its product screen.
/// </summary>
public class UIWishList : UIBase
{
    public Text ItemTemplate;
    public RectTransform Content;
    public GameObject EmptyMessage;

    private List<ProductDataItem> _products;
    private List<Text> _items = new List<Text>();

    public override string GetScreenName()
    {
        return "Wish List";
    }

    public void OnItemClicked(int index)
    {
        // InWishlist is always true here because every row comes from the wish list; pushBack true
        // lets ShowPrevious return here, where _onShow rebuilds the list.
        WishListItem item = new WishListItem { DataItem = _products[index], InWishlist = true };
        UIManager.Instance.ShowOcterCategory(false, true, item);
        FacebookAnalytics.ButtonClicked(_products[index].Name, GetScreenName());
    }

    public void OnBack()
    {
        UIManager.Instance.ShowPrevious();
        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PREVIOUS, GetScreenName());
    }

    protected override void _onShow()
    {
        base._onShow();

        // The template stays hidden so it is never shown as a row itself.
        ItemTemplate.gameObject.SetActive(false);
        _items.ForEach(item => Destroy(item.gameObject));
        _items.Clear();

        _products = UserData.Current.Data.GetWishList();
        for (int i = 0; i < _products.Count; i++)
        {
            // A fresh copy for each pass gives every listener its own index; the lambdas would
            // otherwise share i and all see its final value, the product count.
            int index = i;
            Text item = Instantiate(ItemTemplate, Content);
            item.text = _products[i].Name;
            Button button = item.GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(() => OnItemClicked(index));
            }
            item.gameObject.SetActive(true);
            _items.Add(item);
        }
        EmptyMessage.SetActive(_products.Count == 0);
    }
}
