/*
 * Pairs a product with a wishlist flag that can be changed, and fills at most two product panels.
 * The first panel is filled only when a first product is given. The second panel is filled and
 * shown, or hidden, depending on the second product.
 */
using UnityEngine;

public class ProductHandlerData
{
    public ProductHandlerData(ProductDataItem p, bool isOnWishlist)
    {
        Product = p;
        IsOnWishlist = isOnWishlist;
    }

    public ProductDataItem Product { get; private set; }
    public bool IsOnWishlist;
}

public class RequiredProductHandler : MonoBehaviour
{
    public RequiredProductPanel[] Panels;

    private int _activePanels;

    public void SetProducts(ProductHandlerData p1, ProductHandlerData p2, System.Action<ProductHandlerData> callback)
    {
        _activePanels = 0;

        // Only the second panel's visibility is changed here. The first panel keeps whatever state
        // it already had when p1 is null.
        if (p1 != null)
        {
            _activePanels++;
            Panels[0].SetProduct(p1, callback);
        }
        
        if(p2 != null)
        {
            _activePanels++;
            Panels[1].SetProduct(p2, callback);

            Panels[1].gameObject.SetActive(true);
        }
        else
        {
            Panels[1].gameObject.SetActive(false);
        }
    }

   
}
