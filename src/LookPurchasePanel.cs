/// <summary>
/// The purchase panel for a make-up style.
/// </summary>
public class LookPurchasePanel : PurchasePanel
{
}
