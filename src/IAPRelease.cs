/*
 * Answers purchase queries from the Unity IAP store controller, where a product counts as bought
 * when it has a receipt. _buyProduct stores the caller's callbacks on the base class and starts an
 * asynchronous purchase. Its outcome arrives later through ProcessPurchase or OnPurchaseFailed.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;

public class IAPRelease : IAPManager
{
    private Dictionary<string, bool> _appleReciptPurchases;

    /// <summary>
    /// The bundle is offered only when none of the four products has a receipt.
    /// </summary>
    public override bool EligibleForBundle() {

		if (HasPurchased(PurchaseID_NaturalStyle))
			return false;
		if (HasPurchased(PurchaseID_EveningStyle))
			return false;
		if (HasPurchased(PurchaseID_BridalStyle))
			return false;
		if (HasPurchased(PurchaseID_Contouring))
			return false;

		return true;
	}
	
	public override bool HasPurchased (string productId)
	{
		Product p = m_StoreController.products.WithID(productId);
		// An ID that the store does not know counts as not bought rather than throwing.
		return (p != null) ? p.hasReceipt : false;
	}

    protected override void _onInitialized()
    {
        base._onInitialized();
    }

	protected override void _filterAvailable(List<string> products)
	{
		for (int i = 0; i < products.Count; ++i) {
			// Decrementing i after RemoveAt makes the loop recheck the element that shifted into
			// slot i.
			if (m_StoreController.products.WithID(products[i]).hasReceipt) {
				products.RemoveAt(i);
				--i;
			}
		}
	}

	protected override void _buyProduct(string productId, System.Action onSuccess, System.Action onFail)
    {
        // Stored before the purchase starts, because the result comes back through the base
        // class's store callbacks rather than through this call.
        _onSuccess = onSuccess;
        _onFail = onFail;

        Product _product = m_StoreController.products.WithID(productId);

        if (_product != null && _product.availableToPurchase) {
            Debug.Log(string.Format("Purchasing product asychronously: '{0}'", _product.definition.id));
            m_StoreController.InitiatePurchase(_product);
            Debug.LogWarning("Purchase Attempted");
        }
        else
        {
            Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            // Unknown or unavailable products fail synchronously without touching the store.
            onFail();
        }

    }

}
