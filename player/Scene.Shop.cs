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
        octerPage.ItemList = new System.Collections.Generic.List<OcterItem>();
        for (int i = 0; i < 8; i++)
        {
            var tile = new GameObject("OcterItem" + i);
            tile.transform.SetParent(page.transform, false);
            var item = tile.AddComponent<OcterItem>();
            item.Colours = new[] { Color.black, Color.red };
            Placeholders.Fill(item, tile);
            item.ItemImage.gameObject.AddComponent<RectTransform>();
            tile.SetActive(false);
            octerPage.ItemList.Add(item);
        }

        // The product description panel opens only on request.
        ui.OcterFocus.Description.gameObject.SetActive(false);
    }
}
