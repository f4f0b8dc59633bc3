/// <summary>
/// A product as the wish list hands it to the product screen, with whether it is on the list.
/// </summary>
public class WishListItem
{
    public ProductDataItem DataItem;
    public bool InWishlist;
}
