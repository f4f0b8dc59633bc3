/*
 * Steps through four overview images shown in a RawImage. _init builds the image array in a fixed
 * order, and NextOverview and PreviousOverview move the index. When the index runs past either
 * end, control goes to the UI manager to show the next or previous screen. _onClean resets the
 * index to the first image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAppOverview : UIBase
{
    public Texture2D AROverview;
    public Texture2D MannequinOverview;
    public Texture2D TutorialOverview;
    public Texture2D OcterOverview;

    public RawImage DisplayArea;

    private int _overviewsIndex;
    private Texture2D[] _overviews;

    public void NextOverview()
    {
        _overviewsIndex += 1;

        // From index 3, Next gives 4, which equals the array length, so the next screen is shown
        // instead of drawing an image.
        if (_overviewsIndex < _overviews.Length)
        {
            _updateDisplay();
        }
        else
        {
            MonoSingletonPersistent<UIManager>.Instance.ShowNext();
        }
    }

    public void PreviousOverview()
    {
        _overviewsIndex -= 1;

        // From index 0, Previous gives -1, so the previous screen is shown.
        if (_overviewsIndex >= 0)
        {
            _updateDisplay();
        }
        else
        {
            MonoSingletonPersistent<UIManager>.Instance.ShowPrevious();
        }
    }

    protected override void _onShow()
    {
        base._onShow();
        // Redraws on every show, so the image matches whatever index the screen was left at.
        _updateDisplay();
    }

    protected override void _init()
    {
        base._init();

        _overviewsIndex = 0;

        _overviews = new Texture2D[] {  AROverview,
                                        MannequinOverview,
                                        TutorialOverview,
                                        OcterOverview };
    }

    protected override void _setData(params object[] args)
    {
        base._setData(args);

    }

    protected override void _onClean()
    {
        base._onClean();

        _overviewsIndex = 0;
    }

    /// <summary>
    /// Requires _init to have filled _overviews and the index to lie within the array's bounds.
    /// </summary>
    private void _updateDisplay()
    {
        DisplayArea.texture = _overviews[_overviewsIndex];
    }
}
