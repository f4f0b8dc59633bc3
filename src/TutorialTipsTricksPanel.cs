/*
 * Pages through a list of tips one at a time. Next and Previous are shown only when there is a tip
 * in that direction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialTipsTricksPanel : MonoBehaviour
{
    public Text TipText;
    public Button NextBtn;
    public Button PreviousBtn;

    private int _index;
    private List<TutorialTip> _tips;

    /// <summary>
    /// The list must not be empty, because the first tip is read at once. Paging restarts from
    /// index 0 on every call.
    /// </summary>
    public void SetTips(List<TutorialTip> tips)
    {
        _index = 0;
        _tips = tips;
        TipText.text = _tips[_index].Body;
        _checkButtons();
        gameObject.SetActive(true);
    }

    public void OnNext()
    {
        _index++;
        TipText.text = _tips[_index].Body;
        _checkButtons();
    }

    public void OnPrevious()
    {
        _index--;
        TipText.text = _tips[_index].Body;
        _checkButtons();
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// With 3 tips at index 2, Next hides (3 &lt; 3 is false) and Previous shows.
    /// </summary>
    private void _checkButtons()
    {
        NextBtn.gameObject.SetActive((_index + 1) < _tips.Count);
        PreviousBtn.gameObject.SetActive((_index > 0));
    }
}
