// The player's part of the Unity scene for the wish list and the shop: what the screens' prefabs and the
// render objects of the products would hold.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>The tools and consumables of the database, each with a render object in the scene.</summary>
    static readonly string[] _productIds =
    {
        "ID_Tool_FoundationBrush", "ID_Tool_BronzerBrush", "ID_Tool_ContourBrush", "ID_Tool_BrowBrush", "ID_Tool_EyeshadowBrush",
        "ID_Tool_LashCurler", "ID_Tool_LashApplicator", "ID_Tool_BlusherBrush", "ID_Tool_LipBrush",
        "ID_Consumable_Foundation", "ID_Consumable_LooseBronzerPowder", "ID_Consumable_ContourPalette", "ID_Consumable_BrowPowder",
        "ID_Consumable_EyeshadowPalette", "ID_Consumable_FalseLashes", "ID_Consumable_Mascara", "ID_Consumable_Blusher", "ID_Consumable_Lipstick",
    };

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

        // One render object (model and camera) per product.
        var renders = Get<RenderManager>();
        foreach (var id in _productIds)
        {
            var go = new GameObject(id);
            go.transform.SetParent(renders.transform, false);
            var render = go.AddComponent<RenderObject>();
            render.ObjectId = id;
            Placeholders.Fill(render, go);
            render.Object.SetActive(false);
            renders.ObjectList.Add(render);
        }
    }
}
