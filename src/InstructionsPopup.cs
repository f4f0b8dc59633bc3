using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the instructions for one part of the app; closing it runs the caller's onHide.
/// </summary>
public class InstructionsPopup : MonoBehaviour
{
    public enum InstructionType
    {
        ARLooks,
        MannequinCreation,
        WishList,
        Contour,
        Tutorial
    }

    public Text Title;
    /// <summary>
    /// One page per InstructionType, in the enum's order.
    /// </summary>
    public GameObject[] Instructions;

    private Action _onHide;

    public void Show(string title, InstructionType type, Action onHide)
    {
        Title.text = title;
        _onHide = onHide;
        for (int i = 0; i < Instructions.Length; i++)
        {
            Instructions[i].SetActive(i == (int)type);
        }
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        Action onHide = _onHide;
        _onHide = null;
        if (onHide != null)
        {
            onHide();
        }
    }
}
