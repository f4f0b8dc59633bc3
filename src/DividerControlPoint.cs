using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The screen divider's drag handle: hands the drag to ScreenDivider.Reposition and shows the
/// arrows for the ways the bar can still move.
/// </summary>
public class DividerControlPoint : MonoBehaviour, IDragHandler
{
    public ScreenDivider Divider;
    public GameObject UpIcon;
    public GameObject DownIcon;

    private IEnumerator _coroutine;

    public void OnDrag(PointerEventData eventData)
    {
        Divider.Reposition(eventData.delta);
    }

    public void SetupIcons(ScreenDivider.EBarPosition position)
    {
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
        UpIcon.SetActive(position != ScreenDivider.EBarPosition.Top);
        DownIcon.SetActive(position != ScreenDivider.EBarPosition.Bottom);
    }

    /// <summary>
    /// Hides the arrows while the bar moves, and shows the ones for its destination when it lands.
    /// </summary>
    public void SetupIcons(ScreenDivider.EBarPosition from, ScreenDivider.EBarPosition to, float time)
    {
        SetupIcons(from);
        UpIcon.SetActive(false);
        DownIcon.SetActive(false);
        _coroutine = _showAfter(to, time);
        StartCoroutine(_coroutine);
    }

    private IEnumerator _showAfter(ScreenDivider.EBarPosition position, float time)
    {
        yield return new WaitForSeconds(time);
        _coroutine = null;
        SetupIcons(position);
    }
}
