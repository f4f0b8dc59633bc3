/*
 * Holds one page of shop items. InitData stores the page's products, InitPage fills one OcterItem
 * per product, which needs enough list entries, and Clean empties every item.
 */
using UnityEngine;
using System.Collections.Generic;

public class OcterPage : MonoBehaviour {

    public List<OcterItem> ItemList;

	public int PageIndex;

	private List<OcterProduct> _productList;

	public void InitData (int index, List<OcterProduct> items) {
		PageIndex = index;
		_productList = items;
	}

	public void InitPage () {
		for(int i = 0; i < _productList.Count; i++) {
			OcterItem item = ItemList[i];
			OcterProduct product = _productList[i];

			item.gameObject.SetActive(true);
			item.Init(product);
		}
	}

	public void Clean () {
		foreach (OcterItem o in ItemList) {
			o.Clean ();
		}
	}

}
