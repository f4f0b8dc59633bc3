using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScreenDivider : MonoBehaviour {

    #region Publics

    /// <summary>
    /// Access Point Controls
    /// </summary>
    public DividerControlPoint ControlPoint;

    /// <summary>
    /// Reference To Image that holds Live/Mannequin Cameras
    /// </summary>
    public RectTransform InsetWindowRect;

    /// <summary>
    /// Images Above Divider Bar
    /// </summary>
    public Image ImageUp;

    /// <summary>
    /// Images Below Divider Bar
    /// </summary>
    public Image ImageDown;

    /// <summary>
    /// Canvas Object
    /// </summary>
    public RectTransform CanvasRect;

    /// <summary>
    /// Background Image
    /// </summary>
    public Image Background;

    /// <summary>
    /// Bar's Offset Horizontally Against Canvas
    /// </summary>
    public float EdgeOffset;

    /// <summary>
    /// Window's Offset Horizontally Against Bar
    /// </summary>
    public float InsetWindowOffset;

    /// <summary>
    /// Z-Sensitivity
    /// The Higher The Value, The Less Likely A Snap Will Happen On Screen Swipe ==> The Camera Might NOT Snap To Live/Mannequin View(s)
    /// The Lower The Value, The More Likely A Snap Will Happen On Screen Swipe ==> The Camera Might Snap To Live/Mannequin View(s)
    /// </summary>
    public float DeltaTolerance;

    /// <summary>
    /// Delta Y-Axis From Touch/Click
    /// </summary>
    public float DeltaY;

    /// <summary>
    /// Slider Tween Travel Speed
    /// </summary>
    public float SlideTime;

    /// <summary>
    /// Canvas Scaler
    /// </summary>
    public CanvasScaler CanvasScaler;

    #endregion

    #region Private Variables

    /// <summary>
    /// Divider's Y-Axis Value (The Bar's Y-Axis)
    /// </summary>
    private float _yPos;

    /// <summary>
    /// Payload For EBarPosition
    /// </summary>
    public EBarPosition CurrentBarPosition = EBarPosition.Middle;

    /// <summary>
    /// Used In Coroutine For Bar Transitions
    /// </summary>
    private bool _transitioning;

    #endregion

    public enum EBarPosition
    {
        /// <summary>
        /// Bar Is On The Top
        /// </summary>
        Top,
        /// <summary>
        /// Bar Is On The Middle - Default
        /// </summary>
        Middle,
        /// <summary>
        /// Bar Is On The Bottom 
        /// </summary>
        Bottom,
        /// <summary>
        /// Something Went Wrong
        /// </summary>
        Error
    }

    /// <summary>
    /// No Camera Active
    /// </summary>
    public const float CAMERA_NONE = 0.0f;

    /// <summary>
    /// Halfway
    /// </summary>
    public const float CAMERA_HALFWAY = 0.5f;

    /// <summary>
    /// Both Cameras Active
    /// </summary>
    public const float CAMERA_FULL = 1.0f;

    /// <summary>
    /// Returns The Divider's Rect
    /// </summary>
    public RectTransform DividerRect
    {
        get
        {
            return GetComponent<RectTransform>();
        }
    }

    /// <summary>
    /// The Amount To Offset The Existing Y-Axis From It's Canvas Parent
    /// </summary>
    public float BarPositionOffset
    {
        get
        {
            return (CanvasRect.sizeDelta.y / 2) - EdgeOffset;
        }
    }

    /// <summary>
    /// Returns The Maximum Y-Axis Value
    /// </summary>
    private float _yMax
    {
        get
        {
            return BarPositionOffset;
        }
    }

    /// <summary>
    /// Returns The Minimum Y-Axis Value
    /// </summary>
    private float _yMin
    {
        get
        {
            return -BarPositionOffset;
        }
    }

    /// <summary>
    /// Moves The Divide Bar
    /// </summary>
    /// <param name="delta">PointerEventData Delta</param>
    public void Reposition(Vector2 delta)
    {
        if (_transitioning) return;

        //Update Y-Axis By Delta
        DeltaY = delta.y;

        // Swipe direction only chooses the sign; the bar always jumps a whole step of
        // BarPositionOffset, so a drag moves between Top, Middle and Bottom, never to an
        // in-between position.
        int multiplier = DeltaY < 0 ? -1 : 1;
        // Example: canvas height 1600 and EdgeOffset 100 give an offset of 700; from Middle (0) an
        // upward swipe targets 700 (Top), and from Top another upward swipe targets 1400, which
        // exceeds _yMax and is ignored.
        float targetPos = _yPos + (BarPositionOffset * multiplier);
        // Ignoring out-of-range targets is what stops the bar leaving the Top..Bottom range.
        if (targetPos > _yMax || targetPos < _yMin) return;

        //Check If The Delta Is Higher Than The Tolerance, If So, We Need To Snap
        if (Mathf.Abs(DeltaY) > DeltaTolerance)
        {
            //Checks If Bar Is Going From Middle To Bottom
            if ((CurrentBarPosition == EBarPosition.Middle) && (GetBarPosition(targetPos) == EBarPosition.Bottom))
            {
                //Force LIVE To Full
                MonoSingletonPersistent<CameraController>.Instance.SetState(CameraController.CameraState.VisageFull);

                StartCoroutine(HandleBaseUiAlpha(1f, 0f, SlideTime));
            }
            else if ((CurrentBarPosition == EBarPosition.Bottom) && (GetBarPosition(targetPos) == EBarPosition.Middle))//Checks If Bar Is Going From Bottom To Middle
            {
                //Return To Split From Live Full
                MonoSingletonPersistent<CameraController>.Instance.SetState(CameraController.CameraState.Split);

                StartCoroutine(HandleBaseUiAlpha(0f, 1f, SlideTime));
            }
            else if ((CurrentBarPosition == EBarPosition.Middle) && (GetBarPosition(targetPos) == EBarPosition.Top))//Checks If Bar Is Going From Middle To Top
            {
                //Force Mannequin To Full
                MonoSingletonPersistent<CameraController>.Instance.SetState(CameraController.CameraState.MannequinFull);
            }
            else if ((CurrentBarPosition == EBarPosition.Top) && (GetBarPosition(targetPos) == EBarPosition.Middle)) //Checks If Bar Is Going From Top To Middle
            {
                //Return To Split From Mannequin Full
                MonoSingletonPersistent<CameraController>.Instance.SetState(CameraController.CameraState.Split);
            }

            // The tween runs even when no camera-state branch matched, such as Bottom to Middle
            // arriving from an unlisted pair; SetBarPosition at the end records the new position.
            StartCoroutine(_moveDivider(targetPos));
        }
        else
        {
            //Snap The Divider Bar Back
            DividerRect.anchoredPosition = new Vector2(DividerRect.anchoredPosition.x, _yPos);
        }
    }

    /// <summary>
    /// Toggles The Screen Divider
    /// </summary>
    public void Toggle()
    {
        if (CurrentBarPosition == EBarPosition.Top)
        {
            // Toggle fakes a swipe of magnitude 100, so it only moves the bar when DeltaTolerance
            // is below 100.
            Reposition(new Vector2(0, -100));
            FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_SHOW_MIRROR, AnalyticStringData.SCREEN_MAKEUP_TUTORIAL);
        }
        else
        {
            Reposition(new Vector2(0, 100));
            FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_HIDE_MIRROR, AnalyticStringData.SCREEN_MAKEUP_TUTORIAL);
        }
    }

    /// <summary>
    /// Sets The Y-Axis Level On The Bar, As Well As The Bar And Window Positions
    /// </summary>
    /// <param name="state"></param>
    public void SetState(EBarPosition state)
    {
        switch (state)
        {
            case EBarPosition.Top:
                _yPos = _yMax;
                break;

            case EBarPosition.Bottom:
                _yPos = _yMin;
                break;

            case EBarPosition.Middle:
                _yPos = 0.0f;
                break;
        }

        // The bar is placed directly without a tween, and CurrentBarPosition is set explicitly
        // because SetBarPosition leaves it untouched for Error.
        DividerRect.anchoredPosition = new Vector2(DividerRect.anchoredPosition.x, _yPos);
        CurrentBarPosition = state;

        SetBarPosition();
        SetWindowPosition();
        ControlPoint.SetupIcons(CurrentBarPosition);
    }

    /// <summary>
    /// Tween Divider Movement To Destination.
    /// </summary>
    /// <param name="destination"></param>
    /// <returns></returns>
    private IEnumerator _moveDivider(float destination)
    {
        // Blocks Reposition until the tween finishes, so overlapping swipes cannot start a second
        // coroutine.
        _transitioning = true;

        //Define Initial & Destination Points
        var startPos = DividerRect.anchoredPosition;
        Vector2 endPosition = new Vector2(DividerRect.anchoredPosition.x, destination);

        float progress = 0f;
        ControlPoint.SetupIcons(CurrentBarPosition, GetBarPosition(destination), SlideTime);

        // progress overshoots past 1 on the last frame; Vector2.Lerp clamps, so the bar ends
        // exactly on the destination.
        while (progress <= 1)
        {
            progress += Time.deltaTime / SlideTime;
            DividerRect.anchoredPosition = Vector2.Lerp(startPos, endPosition, progress);

            //Move Along
            yield return new WaitForEndOfFrame();
        }

        //We Update Y-Axis When We Actually Hit Our Target
        _yPos = destination;
        SetBarPosition();
        SetWindowPosition();

        _transitioning = false;
    }

    /// <summary>
    /// THIS IS BEING DEPRECATED - DONT USE (Hide UI IMAGE NOT WORKING AS INTEDED)
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <param name="time"></param>
    private IEnumerator HandleBaseUiAlpha(float from, float to, float time)
    {
        //DEPRECATED
        float progress = 0f;

        while(progress <= 1f)
        {
            progress += Time.deltaTime / time;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Moves The Screen Window Up/Middle
    /// </summary>
    private void SetWindowPosition()
    {
        switch (CurrentBarPosition)
        {
            case EBarPosition.Top:
                // Top moves the window down by the offset, Middle moves it up; Bottom and Error
                // leave the window where it is.
                InsetWindowRect.anchoredPosition = new Vector2(InsetWindowRect.anchoredPosition.x, -InsetWindowOffset);
                break;

            case EBarPosition.Middle:
                InsetWindowRect.anchoredPosition = new Vector2(InsetWindowRect.anchoredPosition.x, InsetWindowOffset);
                break;
        }
    }

    /// <summary>
    /// Sets A New Value For The Current Bar Position & Fixes Y-Axis On Touch/Click End (As A Double Insurance)
    /// </summary>
    private void SetBarPosition()
    {
        // Exact float comparison works because _yPos is only ever set to 0 or to
        // ±BarPositionOffset itself; any other value leaves the current state unchanged.
        if (_yPos == BarPositionOffset)
        {
            CurrentBarPosition = EBarPosition.Top;
        }

        if (_yPos == 0f)
        {
            CurrentBarPosition = EBarPosition.Middle;
        }

        if (_yPos == -BarPositionOffset)
        {
            CurrentBarPosition = EBarPosition.Bottom;
        }
    }

    /// <summary>
    /// Returns The EBarPosition Based On The Provided Y-Axis Float Value.
    /// </summary>
    /// <param name="yPos"></param>
    /// <returns></returns>
    private EBarPosition GetBarPosition(float yPos)
    {
        if (yPos == BarPositionOffset)
        {
            return EBarPosition.Top;
        }

        if (yPos == 0)
        {
            return EBarPosition.Middle;
        }

        if (yPos == -BarPositionOffset)
        {
            return EBarPosition.Bottom;
        }

        // Targets that are not exactly one of the three stops map to Error, which matches none of
        // the camera-state transitions in Reposition.
        return EBarPosition.Error;
    }
}
