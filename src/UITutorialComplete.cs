/*
 * Completion screen shown after the last stage. It shows the look name and rebuilds the mannequin
 * behind a loading screen. When the build finishes, the user can drag the mannequin, switch
 * between the mannequin and visage cameras, and choose to return to the look book or shop. Both
 * choices reset the look's saved progress to the style's first stage with no completed stages and
 * switch the app to the main-menu state. Hiding the screen disables dragging and closes the
 * question popup.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class UITutorialComplete : UIBase
{
    [Header("UI Elements")]
    public Text Title;
    public Image ImgRotate;
    public Image ImgSwitchCam;

    [Header("Switch Images")]
    public Sprite SwitchToMannequin;
    public Sprite SwitchToCamera;

    private TutorialTracker _tracker;
    private IEnumerator _coroutine;

    /// <summary>
    /// Switches by the camera's current state. From the full mannequin view it goes to the visage
    /// view, shows the switch-back sprite and hides the rotate icon. From any other state it
    /// returns to the mannequin view.
    /// </summary>
    public void SwitchCamera()
    {
        CameraController cameraController = MonoSingletonPersistent<CameraController>.Instance;
        if (cameraController.State == CameraController.CameraState.MannequinFull)
        {
            _enableVisageCam(true);
            cameraController.SetState(CameraController.CameraState.VisageFull);
            ImgSwitchCam.sprite = SwitchToMannequin;
            ImgRotate.gameObject.SetActive(false);
        }
        else
        {
            _enableVisageCam(false);
            cameraController.SetState(CameraController.CameraState.MannequinFull);
            ImgSwitchCam.sprite = SwitchToCamera;
            ImgRotate.gameObject.SetActive(true);
        }
    }

    #region UIBase Methods
    protected override void _onShow()
    {
        base._onShow();
        Title.text = _tracker.Look.LookName.ToUpper();

        RectTransform rt = gameObject.GetComponent<RectTransform>();
        Vector3 switchPos = ImgSwitchCam.transform.localPosition;
        // Places the switch button 515 units above the bottom of this rect, measured from its
        // centre. A height of 1920 gives y = -960 + 515 = -445, and the rotate icon is set to the
        // same y.
        switchPos.y = (rt.rect.height / -2.0f) + 515.0f;
        ImgSwitchCam.transform.localPosition = switchPos;

        Vector3 rotatePos = ImgRotate.transform.localPosition;
        rotatePos.y = switchPos.y;
        ImgRotate.transform.localPosition = rotatePos;

        MonoSingletonPersistent<UIManager>.Instance.ToggleLoadingScreen(true);
        // Builds the mannequin from the stage's lowest reveal index. The loading screen stays up
        // until _onMannequinBuilt turns it off.
        _coroutine = MonoSingletonPersistent<MannequinController>.Instance.MakeupEffects.InitStage(_tracker.GetRevealIndex(_tracker.CurrentStage.StageID), _onMannequinBuilt);
        StartCoroutine(_coroutine);
    }

    protected override void _setData(params object[] args)
    {
        base._setData(args);
        _tracker = args[0] as TutorialTracker;
    }

    protected override void _onHide()
    {
        base._onHide();
        MonoSingletonPersistent<MannequinController>.Instance.EnableDrag(false);
        MonoSingletonPersistent<UIManager>.Instance.HideYesNoQuestionPopup();
    }
    #endregion

    #region Private methods
    private void _onMannequinBuilt()
    {
        MonoSingletonPersistent<UIManager>.Instance.ToggleLoadingScreen(false);
        MonoSingletonPersistent<CameraController>.Instance.SetMannequinCamera(AnimationCamera.Overview);
        MonoSingletonPersistent<CameraController>.Instance.SetState(CameraController.CameraState.MannequinFull);
        MonoSingletonPersistent<CameraController>.Instance.StateChange -= _onCameraChange;
        MonoSingletonPersistent<MannequinController>.Instance.EnableDrag(true);

        // Both handlers save the reset progress before leaving. CleanStack runs after the next
        // screen is shown, and the app state is set to the main menu last.
        Action lookClick = delegate ()
        {
            UserData.Current.Data.UpdateLookProgress(_tracker.Look.LookID, _tracker.Style.StageFlowData.GetFirstStage(), new string[] { });
            UserData.Current.SaveData();
            MonoSingletonPersistent<UIManager>.Instance.ShowLookBook(false, false, UserData.Current.Data.Looks.ToArray());
            MonoSingletonPersistent<UIManager>.Instance.CleanStack();
            MonoSingletonPersistent<AppController>.Instance.SetState(AppState.MainMenu);
        };

        Action productClick = delegate ()
        {
            UserData.Current.Data.UpdateLookProgress(_tracker.Look.LookID, _tracker.Style.StageFlowData.GetFirstStage(), new string[] { });
            UserData.Current.SaveData();
            MonoSingletonPersistent<UIManager>.Instance.ShowWishList(false, false);
            MonoSingletonPersistent<UIManager>.Instance.CleanStack();
            MonoSingletonPersistent<AppController>.Instance.SetState(AppState.MainMenu);
        };

        // The two answers map to lookClick and productClick. The popup sits at the bottom without
        // a background at 0.6 alpha, and the look-complete audio plays with it.
        QuestionPopupParams q = new QuestionPopupParams("What would you like to do next?", new QuestionPopupData("Return to Look Book", lookClick), new QuestionPopupData("Shop for Products", productClick));
        q.PopupPos = QuestionPopup.PopupPosition.Bottom;
        q.ShowBackground = false;
        q.Alpha = 0.6f;
        MonoSingletonPersistent<UIManager>.Instance.ShowYesNoQuestionPopup(q, AudioData.Current.GetAudio(StringIDs.ID_AUDIO_LOOK_COMPLETE).Audio, 0.0f);
    }
    #endregion
}
