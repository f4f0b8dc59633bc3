// The player's part of the Unity scene for browsing looks and buying them: what the scene file holds for
// the browse screen and the purchase screen.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static void _setUpBrowse()
    {
        // The browse screen's six colour swatches (four eye shadows, blusher, lipstick: MakeupLookColours.GetColours).
        var browse = Get<UIManager>().BrowseLooks;
        browse.Colours = _parts<Image>(browse.gameObject, "Colour", 6);

        // The purchase panels' templates lie under the purchase screen's content.
        var purchase = Get<UIManager>().StylePurchase;
        foreach (var template in new Component[] { purchase.LookTemplate, purchase.BundleTemplate, purchase.ContourTemplate })
            template.transform.SetParent(purchase.Content, false);

    }
}
