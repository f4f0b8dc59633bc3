/// <summary>
/// The purchase panel for the contouring tutorial.
/// </summary>
public class ContourPurchasePanel : PurchasePanel
{
}
