/*
 * Shows a tip on the panel. While the panel is active it hides it, shrinks the font one point per
 * frame until the panel is at most 150 high, then fades it in at double speed, which takes about
 * half a second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialStepPanel : MonoBehaviour
{
    public Text TipText;

    private CanvasGroup _canvasGroup;
    private int _defaultFontSize;

    public void SetTip(string text)
    {
        // The first call records the font size set on the Text. Later calls start from that size,
        // so shrinking done for an earlier tip is not carried over.
        _defaultFontSize = _defaultFontSize != 0 ? _defaultFontSize : TipText.fontSize;

        TipText.text = text;
        TipText.fontSize = _defaultFontSize;
        _canvasGroup = gameObject.GetComponent<CanvasGroup>();

        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(_resizeFont());
        }
    }

    private IEnumerator _resizeFont()
    {
        _canvasGroup.alpha = 0;
        yield return new WaitForEndOfFrame();
        RectTransform rt = gameObject.GetComponent<RectTransform>();

        // Each pass waits a frame so layout can resize the panel to the smaller font before the
        // height is checked again.
        while (rt.rect.height > 150.0f)
        {
            TipText.fontSize--;
            yield return new WaitForEndOfFrame();
        }

        while (_canvasGroup.alpha < 1.0f)
        {
            _canvasGroup.alpha += Time.deltaTime * 2.0f;
            yield return new WaitForEndOfFrame();
        }
        _canvasGroup.alpha = 1;

    }
}
