/*
 * Builds one expandable StackItem per glossary entry under GlossaryStack and keeps at most one
 * entry open at a time. _init destroys earlier items before it instantiates new ones from
 * DataManager, and each item reports its toggles back through ManageOpenItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGlossary : UIBase
{

    public GameObject GlossaryStackItemPrefab;
    public Transform GlossaryStack;

    private List<GlossaryDataItem> _glossaryItems;
    private List<GameObject> _glossaryStackItems = new List<GameObject>();
    private StackItem _lastOpen;
    private StackItem _currentOpen; 

    protected override void _init()
    {
        base._init();

        // Destroys items from a previous init so that re-initialising does not duplicate entries.
        _clean();

        _glossaryItems = DataManager.Instance.Glossary.GetItems();


        for (int i = 0; i < _glossaryItems.Count; ++i)
        {
            GameObject glossaryStackItem = Instantiate(GlossaryStackItemPrefab, new Vector3(0, 0, 0), Quaternion.identity);

            glossaryStackItem.name = _glossaryItems[i].Title;

            glossaryStackItem.transform.SetParent(GlossaryStack); 

            glossaryStackItem.SetActive(true); 

            // SetParent keeps world scale by default, so local scale is reset after parenting.
            glossaryStackItem.transform.localScale = Vector3.one; 

            _glossaryStackItems.Add(glossaryStackItem);

            StackItem currentItem = glossaryStackItem.GetComponent<StackItem>(); 

            // Registers ManageOpenItem as this item's toggle callback, which is how the screen can
            // close the previous item.
            currentItem.ToggleCallback = ManageOpenItem; 

            currentItem.SetData(_glossaryItems[i].Title, _glossaryItems[i].Descripition); 
			
        }
    }


    /// <summary>
    /// Example trace: A is open (_currentOpen = A). Tapping B sets _lastOpen = A, closes A because
    /// A differs from B, and sets _currentOpen = B. Tapping B again closes nothing, because
    /// _lastOpen equals the item.
    /// </summary>
    public void ManageOpenItem(StackItem item)
    {

        if (_currentOpen != null)
        {
            _lastOpen = _currentOpen; 
        }

        if (_lastOpen != null && _lastOpen != item)
        {
            _lastOpen.ToggleItem(false);
        }

        _currentOpen = item; 
    }

    private void _clean()
    {
        foreach (GameObject item in _glossaryStackItems)
        {
            Destroy(item);
        }

        // Clears the list after destroying, so it holds no references to destroyed objects.
        _glossaryStackItems.Clear();
    }

   }
