using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel with a shop product's description; its close button runs onClose.
/// </summary>
public class OcterProductDesc : MonoBehaviour
{
    public Text Description;

    private Action _onClose;

    public void Show(string text, Action onClose)
    {
        Description.text = text;
        _onClose = onClose;
        gameObject.SetActive(true);
    }

    public void Close()
    {
        if (_onClose != null)
        {
            _onClose();
        }
    }
}
