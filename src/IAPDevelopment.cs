/*
 * Keeps purchase state in an in-memory dictionary keyed by product ID instead of asking a store.
 * _initializePurchasing marks the four products as not bought. _buyProduct marks one as bought and
 * calls onSuccess at once, and the query methods read these flags.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;

public class IAPDevelopment : IAPManager 
{
	/// <summary>
	/// A true value means the product counts as bought.
	/// </summary>
	private Dictionary<string, bool> _disabledPurchase;

	public override bool EligibleForBundle() {

		// If any one product is already bought, the bundle is not offered.
		if (_disabledPurchase[PurchaseID_NaturalStyle])
			return false;
		if (_disabledPurchase[PurchaseID_EveningStyle])
			return false;
		if (_disabledPurchase[PurchaseID_BridalStyle])
			return false;
		if (_disabledPurchase[PurchaseID_Contouring])
			return false;

		return true;
	}
	
	public override bool HasPurchased (string productId)
	{
		// Only the four IDs added in _initializePurchasing are valid keys; any other ID throws
		// KeyNotFoundException.
		return _disabledPurchase[productId];
	}

	protected override void _initializePurchasing()
	{
		_disabledPurchase = new Dictionary<string, bool>();
		_disabledPurchase.Add(PurchaseID_NaturalStyle, false);
		_disabledPurchase.Add(PurchaseID_EveningStyle, false);
		_disabledPurchase.Add(PurchaseID_BridalStyle, false);
		_disabledPurchase.Add(PurchaseID_Contouring, false);
	}

	protected override void _filterAvailable (List<string> products)
	{
		for (int i = 0; i < products.Count; ++i) {
			// Stepping i back after RemoveAt makes the loop recheck the element that shifted into
			// slot i.
			if (_disabledPurchase[products[i]]) {
				products.RemoveAt(i);
				--i;
			}
		}
	}

	protected override void _buyProduct(string productId, Action onSuccess, Action onFail)
	{
        _disabledPurchase[productId] = true;
        onSuccess();
	}
}
