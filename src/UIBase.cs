using UnityEngine;

/// <summary>
/// Base of every screen. UIManager drives a screen through the public methods; screens override
/// the protected steps. A fresh show runs _init, then _setData with the show's arguments, then
/// _onShow; a screen shown again from the back stack skips _init. _onClean runs when a screen
/// leaves for good (hidden without being kept on the back stack).
/// </summary>
public class UIBase : MonoBehaviour
{
    public virtual string GetScreenName()
    {
        return GetType().Name;
    }

    /// <summary>
    /// Sets up the screen for a fresh show.
    /// </summary>
    public void Init()
    {
        _init();
    }

    /// <summary>
    /// Shows the screen with its arguments, follows the camera state while shown, and tells the
    /// observers.
    /// </summary>
    public void Show(params object[] args)
    {
        gameObject.SetActive(true);
        _setData(args);
        MonoSingletonPersistent<CameraController>.Instance.StateChange += _onCameraChange;
        _onShow();
        Observer.OnUIShow(GetType());
    }

    public void Hide()
    {
        MonoSingletonPersistent<CameraController>.Instance.StateChange -= _onCameraChange;
        _onHide();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the screen's data once it can no longer be returned to.
    /// </summary>
    public void Clean()
    {
        _onClean();
    }

    protected virtual void _init() { }
    protected virtual void _setData(params object[] args) { }
    protected virtual void _onShow() { }
    protected virtual void _onHide() { }
    protected virtual void _onClean() { }

    /// <summary>
    /// The live camera runs in every view that shows it (split or full), and stops on the mannequin.
    /// </summary>
    protected virtual void _onCameraChange(CameraController.CameraState state)
    {
        _enableVisageCam(state != CameraController.CameraState.MannequinFull);
    }

    /// <summary>
    /// Opens the front camera and starts face tracking, or stops tracking and closes the camera.
    /// </summary>
    protected void _enableVisageCam(bool enable)
    {
        FaceTracker tracker = MonoSingletonPersistent<FaceTracker>.Instance;
        if (enable)
        {
            tracker.OpenCamera(1, tracker.ImageWidth, tracker.ImageHeight);
            tracker.StartTracking();
        }
        else
        {
            tracker.StopTracking();
            tracker.CloseCamera();
        }
    }

    /// <summary>
    /// Shows or hides the AR face mesh, and with it the make-up meshes unless showMakeup is false.
    /// </summary>
    protected void _enableARMask(bool show, bool showMakeup = true)
    {
        MonoSingletonPersistent<FaceTracker>.Instance.DrawMesh(show, showMakeup);
    }
}
