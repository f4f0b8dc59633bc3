/*
 * Shows a yes/no popup. Show copies the question, answer labels and callbacks from a
 * QuestionPopupParams, hides any answer button with empty text, and activates the popup. It then
 * places the question box and sets the backdrop visibility and box alpha. OnYes and OnNo hide the
 * popup before invoking the stored callback, so a callback that calls Show leaves the new popup
 * visible.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuestionPopup : MonoBehaviour {

    public Text Question;

    public Text YesText;
    public Text NoText;
    public Button YesBtn;
    public Button NoBtn;

    public RectTransform QuestionRect;
    public Image Background;
    public Image QuestionBackground;

    private QuestionPopupData _yes;
    private QuestionPopupData _no;

    public void Show(QuestionPopupParams data)
    {
        Question.text = data.Question;

        _yes = data.Yes;
        // A QuestionPopupData built with the default constructor has empty text, so its button is
        // hidden.
        YesBtn.gameObject.SetActive(!string.IsNullOrEmpty(_yes.Text));
        YesText.text = _yes.Text;

        _no = data.No;
        NoBtn.gameObject.SetActive(!string.IsNullOrEmpty(_no.Text));
        NoText.text = _no.Text;

        gameObject.SetActive(true);

        switch (data.PopupPos)
        {
            case PopupPosition.Bottom:
                _lockToBottom();
                break;
            case PopupPosition.Mid:
                _lockToMid();
                break;
        }

        Background.gameObject.SetActive(data.ShowBackground);
        var colour = QuestionBackground.color;
        // Keeps the box colour but replaces its alpha with the requested value.
        QuestionBackground.color = new Color(colour.r, colour.g, colour.b, data.Alpha);
    }

    public void OnYes()
    {
        Hide();
        _yes.Callback?.Invoke();
    }

    public void OnNo()
    {
        Hide();
        _no.Callback?.Invoke();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
    
    private void _lockToMid()
    {
        var pos = QuestionRect.anchoredPosition;
        pos.y = 0f;
        QuestionRect.anchoredPosition = pos;
    }

    private void _lockToBottom()
    {
        RectTransform area = GetComponent<RectTransform>();

        var pos = QuestionRect.anchoredPosition;
        // With centred anchor and pivot, an area 1000 high and a box 200 high give y = -500 + 100
        // = -400, so the box sits flush with the bottom edge.
        pos.y = -area.rect.height / 2f + QuestionRect.rect.height / 2f;
        QuestionRect.anchoredPosition = pos;
    }

    public enum PopupPosition
    {
        Bottom, Mid
    }
}

public class QuestionPopupParams
{
    public QuestionPopup.PopupPosition PopupPos;
    public bool ShowBackground;
    
    private float _alpha = 1f;

    /// <summary>
    /// The defaults are mid position, backdrop shown and alpha 1.
    /// </summary>
    public QuestionPopupParams(string question, QuestionPopupData yAnswer, QuestionPopupData nAnswer)
    {
        Question = question;
        Yes = yAnswer;
        No = nAnswer;

        PopupPos = QuestionPopup.PopupPosition.Mid;
        ShowBackground = true;
    }

    public string Question { get; private set; }
    public QuestionPopupData Yes { get; private set; }
    public QuestionPopupData No { get; private set; }

    public float Alpha
    {
        get
        {
            return _alpha;
        }
        set
        {
            // Clamps only the upper bound: 1.5 becomes 1, while negative values pass through
            // unchanged.
            _alpha = value > 1f ? 1f : value;
        }
    }
}

public class QuestionPopupData
{
    public string Text;
    public Action Callback;

    public QuestionPopupData()
    {
        Text = string.Empty;
        Callback = null;
    }

    public QuestionPopupData(string text, Action callback = null)
    {
        Text = text;
        Callback = callback;
    }
}
