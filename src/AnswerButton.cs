/*
 * Holds an answer index and a callback, and on click hands that index back to the code that called
 * SetAnswer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AnswerButton : MonoBehaviour
{
    public Text AnswerText;

    private int _index;
    private Action<int> _callback;

    public void SetAnswer(Action<int> callback, int index, string text)
    {
        _index = index;
        _callback = callback;

        AnswerText.text = text;
    }

    public void OnClick()
    {
        _callback(_index);
    }
}
