using UnityEngine;

/// <summary>
/// The template of the bundle offer under StylePurchaseScreen's content.
/// </summary>
public class BundlePurchasePanel : MonoBehaviour
{
}
