/*
 * Handles an expandable list entry. Both ToggleItem overloads set the open state. When the item
 * opens, they pass it to ToggleCallback before any visuals change. They then flip the icon
 * vertically when closed and colour the title and icon with Colours[0] when closed or Colours[1]
 * when open. Finally they show Content only while the item is open. Colours needs at least two
 * entries, and ToggleCallback must be set before any opening, since it is called without a null
 * check.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class StackItem : MonoBehaviour
{
    public Text Title;
    public Text Description;

    public Action<StackItem> ToggleCallback;

    public GameObject Content;
    public Color[] Colours;
    public Image ButtonIcon;

    private bool _open;

    public void SetData(string title, string description)
    {
        Title.text = title;
        Description.text = description;
    }

    public void ToggleItem()
    {
        _open = !_open;
        if (_open) {
            ToggleCallback(this);
        }
        
        ButtonIcon.transform.localScale = _open == false
            ? new Vector3(1, -1, 1)
            : new Vector3(1, 1, 1);
        Title.color = _open == false ? Colours[0] : Colours[1];
        ButtonIcon.color = _open == false ? Colours[0] : Colours[1];

        Content.SetActive(_open);
    }

    public void ToggleItem(bool value)
    {
        _open = value;
        if (_open)
        {
            ToggleCallback(this);
        }

        ButtonIcon.transform.localScale = _open == false
            ? new Vector3(1, -1, 1)
            : new Vector3(1, 1, 1);
        Title.color = _open == false ? Colours[0] : Colours[1];
        ButtonIcon.color = _open == false ? Colours[0] : Colours[1];

        Content.SetActive(_open);
    }
}
