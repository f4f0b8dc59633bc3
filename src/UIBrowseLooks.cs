/*
 * Shows the looks of one style as a live AR makeup mask on the face camera. The user steps through
 * the looks, sees each look's name and its colour swatches for their skin tone, and can then buy,
 * trial or run the look. _setData must supply _style before _onShow runs. _onShow creates
 * _ARBuilder and then calls _updateMask, which builds the current look into that builder and asks
 * FaceTracker for a new mask. The mask stays hidden until _onMaskBuild reveals it. TrialLook and
 * RunLook pass the builder's Colours into the TutorialTracker they create.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBrowseLooks : UIBase
{
    public Text LookName;

    [Header("Buttons")]
    public Button BtnBuyLook;
    public Button BtnRunLook;
    public Button BtnTrialLook;

    public Image[] Colours;

    [Header("Toggle AR")]
    public Image ARToggle;
    public Sprite SwitchToAR;
    public Sprite SwitchToCam;

    [Header("AR")]
    public ARAlphaOverride _ARAlphaOverride;

    /// <summary>
    /// Set to 0 only in _init; _setData and _onShow leave it as it is, so a look index from an
    /// earlier show carries over.
    /// </summary>
    private int _lookIndex;
    private StyleDataItem _style;
    /// <summary>
    /// True while the makeup mask is on; ToggleMask flips it, and _updateMask sets it true while
    /// the new mask builds hidden.
    /// </summary>
    private bool _makeup = true;
    /// <summary>
    /// Replaced on every show with a builder for the mannequin that is active at that moment;
    /// TrialLook and RunLook read its Colours, so they depend on _onShow having run.
    /// </summary>
    private LookBuilder _ARBuilder;

    /// <summary>
    /// Used as the starting stage ID for trial sessions, in the argument slot where RunLook passes
    /// the style's first stage.
    /// </summary>
    private const string BLUSHER_ID = "ID_Stage_Blusher";

    public override string GetScreenName()
    {
        return AnalyticStringData.SCREEN_BROWSE_LOOKS;
    }

    public void NextLook()
    {
        _lookIndex++;

        // Wraps forward: with 3 looks, index 2 becomes 3 and then resets to 0.
        if (_lookIndex >= _style.Looks.Length)
        {
            _lookIndex = 0;
        }

        _updateMask();

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_NEXT, GetScreenName());
    }

    public void PreviousLook()
    {
        _lookIndex--;

        // Wraps backward: with 3 looks, index 0 becomes -1 and then goes to 2.
        if (_lookIndex < 0)
        {
            _lookIndex = _style.Looks.Length - 1;
        }

        _updateMask();

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PREVIOUS, GetScreenName());
    }

    public void TrialLook()
    {
        // A trial session starts at the blusher stage, not at the first stage. New users go to the
        // mannequin creator with the tracker; everyone else goes straight to the stage overview.
        TutorialTracker tracker = new TutorialTracker(_style, _style.Looks[_lookIndex], BLUSHER_ID, TutorialTracker.SessionType.Trial, _ARBuilder.Colours);

        if (AppController.Instance.State == AppState.NewUser)
        {
            UIManager.Instance.ShowMannequinCreator(false, true, UserData.Current.Data.GetActiveMannequin(), tracker);

            FacebookAnalytics.TutorialMilestone(AnalyticStringData.TUTORIAL_UPDATE_LOOK_SELECTED);
        }
        else
        {
            UIManager.Instance.ShowStageOverview(false, false, tracker);
        }

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_TRAIL_LOOK, GetScreenName());
    }

    public void BuyLook()
    {
        FacebookAnalytics.ItemPurchasedProgress(FacebookAnalytics.PurchaseProgress.FirstCLick);

        // RunLook is handed to the purchase screen as its callback, so the look on screen is the
        // one that gets started.
        UIManager.Instance.ShowStylePurchase(IAPManager.GetProductID(_style.StyleID), RunLook);

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_BUY_LOOK, GetScreenName());
    }

    public void RunLook()
    {
        // If the look is not yet in the user's data, a New session starts at the style's first
        // stage. Otherwise the user is asked whether to open the Look Book.
        if (!UserData.Current.Data.HasLook(_style.Looks[_lookIndex].LookID))
        {
            TutorialTracker tracker = new TutorialTracker(_style, _style.Looks[_lookIndex], _style.StageFlowData.GetFirstStage().StageID, TutorialTracker.SessionType.New, _ARBuilder.Colours);

            FacebookAnalytics.LookSelectedEvent(_style.Looks[_lookIndex].LookName);

            if (AppController.Instance.State == AppState.NewUser)
            {
                UIManager.Instance.ShowMannequinCreator(false, true, UserData.Current.Data.GetActiveMannequin(), tracker);

                FacebookAnalytics.TutorialMilestone(AnalyticStringData.TUTORIAL_UPDATE_LOOK_SELECTED);
            }
            else
            {
                UIManager.Instance.ShowStageOverview(false, false, tracker);
            }
            
        }
        else
        {
            // The lambda reads the user's looks when Yes is tapped, not when the popup is built.
            System.Action completeAction = () => { UIManager.Instance.ShowLookBook(false, true, UserData.Current.Data.Looks.ToArray()); };

            var msg = "This look already exists in your Look Book. Do you want to open your Look Book?";
            QuestionPopupParams q = new QuestionPopupParams(msg, 
                new QuestionPopupData("Yes", completeAction),
                new QuestionPopupData("No"));

            UIManager.Instance.ShowYesNoQuestionPopup(q);
        }
    }

    public void ToggleMask()
    {
        _makeup = !_makeup;

        ARToggle.sprite = _makeup ? SwitchToAR : SwitchToCam;

        // Both mask arguments follow _makeup, so the mask is fully shown or fully hidden; the
        // sprite shows SwitchToAR while makeup is on.
        _enableARMask(_makeup, _makeup);
    }

    protected override void _init()
    {
        base._init();

        _lookIndex = 0;
    }

    protected override void _onShow()
    {
        base._onShow();

        // A purchased style shows only the Run button; an unpurchased one shows Buy and Trial.
        if(IAPManager.Instance.HasPurchased(IAPManager.GetProductID(_style.StyleID)))
        {
            BtnBuyLook.gameObject.SetActive(false);
            BtnTrialLook.gameObject.SetActive(false);
            BtnRunLook.gameObject.SetActive(true);
        }
        else
        {
            BtnBuyLook.gameObject.SetActive(true);
            BtnTrialLook.gameObject.SetActive(true);
            BtnRunLook.gameObject.SetActive(false);
        }

        // Must come before _updateMask below, which calls BuildLook on this builder.
        _ARBuilder = new LookBuilder(MannequinController.Instance.MakeupEffects, UserData.Current.Data.GetActiveMannequin());

        _enableVisageCam(true);

        CameraController.Instance.SetState(CameraController.CameraState.VisageFull);

        _updateMask();

        // AR instructions are shown only while IsNewUser is set, which the mannequin screen clears
        // on acceptance. Analytics are logged both when the popup is shown and when it is
        // confirmed.
        if(UserData.Current.Data.IsNewUser)
        {
            FacebookAnalytics.ARInstructionsConfirmed("Show AR Instruction");

            UIManager.Instance.ShowInstructionsPopup(
                "AR INSTRUCTIONS",
                AudioData.Current.GetAudio(StringIDs.ID_AUDIO_HOW_TO_USE_AR).Audio,
                InstructionsPopup.InstructionType.ARLooks,
                delegate () { FacebookAnalytics.ARInstructionsConfirmed("Confirm AR Instructions"); });
        }
    }

    protected override void _onHide()
    {
        base._onHide();

        _enableVisageCam(false);

        // Hides the mask. _onMaskBuild checks activeInHierarchy, so a mask that finishes building
        // after the screen is hidden is not shown again.
        _enableARMask(false, false);
    }

    protected override void _setData(params object[] args)
    {
        base._setData(args);

        // args[0] must be a StyleDataItem; otherwise the as cast yields null, and _onShow
        // dereferences _style.
        _style = args[0] as StyleDataItem;
    }

    protected override void _onClean()
    {
        base._onClean();
    }

    private void _updateMask()
    {
        // Order matters: the old mask is hidden first, the look is built into _ARBuilder, and only
        // then is a mask build requested. _onMaskBuild shows the mask when the build completes.
        _ARAlphaOverride.SetStyle(_style.StyleName);

        _enableARMask(false, false);

        _ARBuilder.BuildLook(_style, _style.Looks[_lookIndex]);

        FaceTracker.Instance.ARMask.BuildARMask(_onMaskBuild);

        LookName.text = _style.Looks[_lookIndex].LookName.ToUpper();

        SkinTone tone = UserData.Current.Data.GetActiveMannequin().SkinColour.Tone;

        var lookColours = _style.Looks[_lookIndex].LookColours.GetColours(tone);
        // The loop runs over the look's colour count, so Colours needs at least that many images.
        // Any extra images keep the colours from the previous look.
        for(int i = 0; i < lookColours.Length; ++i)
        {
            Colours[i].color = lookColours[i];
        }

        // The mask stays hidden until _onMaskBuild; the toggle shows it as on.
        _makeup = true;
        ARToggle.sprite = SwitchToAR;
    }

    private void _onMaskBuild()
    {
        if (gameObject.activeInHierarchy == true)
        {
            _enableARMask(true, true);
        }
    }
}
