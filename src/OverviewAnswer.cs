/*
 * A tappable answer: SetAnswer shows the text, sizes its font by length and keeps a stage ID that
 * OnSelect hands back to the supplied callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OverviewAnswer : MonoBehaviour
{
    public Text AnswerText;

    private string _stageID;
    private Action<string> _callback;

    public void SetAnswer(string answerText, string stageID, Action<string> callback)
    {
        AnswerText.text = answerText;
        _stageID = stageID;
        _callback = callback;
        AnswerText.fontSize = _fontSize(answerText.Length);
    }

    public void OnSelect()
    {
        _callback(_stageID);
    }

    /// <summary>
    /// Shorter answers get larger type. Under 18 characters gives 48, 18 to 27 gives 38, and 28 or
    /// more gives 34, so a 20-character answer is drawn at 38.
    /// </summary>
    private int _fontSize(int length)
    {
        int size = 34;
        if (length < 18)
        {
            size = 48;
        }
        else if (length >= 18 && length < 28)
        {
            size = 38;
        }
        else
        {
            size = 34;
        }
        return size;
    }
}
