// The player's part of the Unity scene for the wish list and the shop: what the screens' prefabs would hold
// (the products' pictures and render objects are set up with the tutorials' required products).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static void _setUpShop()
    {
        var ui = Get<UIManager>();

        // A wish list row is a tappable label.
        ui.WishList.ItemTemplate.gameObject.AddComponent<Button>();

        // The shop's page prefab: eight product tiles, hidden until a product is put on them.
        var page = ui.Octer.OcterPageTemplate;
        page.SetActive(false);
        var octerPage = page.AddComponent<OcterPage>();
        octerPage.ItemList = new System.Collections.Generic.List<OcterItem>(_parts<OcterItem>(page, "OcterItem", 8));
        foreach (var item in octerPage.ItemList)
        {
            item.Colours = new[] { Color.black, Color.red };
            item.ItemImage.gameObject.AddComponent<RectTransform>();
            item.gameObject.SetActive(false);
        }

        // The product description panel opens only on request.
        ui.OcterFocus.Description.gameObject.SetActive(false);
    }
}
