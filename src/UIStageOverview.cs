/*
 * Stage-choice screen of the tutorial flow. It shows the look and stage, and either a branch
 * question with two or three answers or a view, skip or complete choice. Each answer passes a
 * stage ID to a callback, which updates the shared TutorialTracker and then shows this screen
 * again, the required products or the completion screen. Picking a branch answer sets
 * ShowOverview, so the next showing presents the standard view for the chosen stage instead of
 * repeating the question. New and loaded sessions save look progress each time the screen is
 * shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIStageOverview : UIBase
{
    [Header("Text")]
    public Text LookText;
    public Text StageText;
    public Text QuestionText;
    public Text PreviousText;
    public Button PreviousBtn;
    public OverviewAnswer[] Answers;

    private TutorialTracker _tracker;

    public override string GetScreenName()
    {
        return AnalyticStringData.SCREEN_STAGE_OVERVIEW;
    }

    /// <summary>
    /// The button is only shown when HasPrevious is true, which BackStage requires.
    /// </summary>
    public void OnPrevious()
    {
        _tracker.BackStage();
        MonoSingletonPersistent<UIManager>.Instance.ShowStageOverview(false, false, _tracker);
        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_PREVIOUS, GetScreenName());
    }

    #region UIBase Methods
    protected override void _onShow()
    {
        base._onShow();
        LookText.text = _tracker.Look.LookName.ToUpper();
        PreviousBtn.gameObject.SetActive(false);
        PreviousText.gameObject.SetActive(false);

        // Trial and contouring sessions skip saving, so their progress is not stored.
        if (_tracker.Session == TutorialTracker.SessionType.New || _tracker.Session == TutorialTracker.SessionType.Load)
        {
            UserData.Current.Data.UpdateLookProgress(_tracker.Look.LookID, _tracker.CurrentStage, _tracker.GetCompletedStages());
            UserData.Current.SaveData();
        }

        if (_tracker.HasPrevious())
        {
            PreviousBtn.gameObject.SetActive(true);
            PreviousText.gameObject.SetActive(true);
            PreviousText.text = _tracker.GetPreviousName();
            // Names of up to 20 characters get size 36; longer ones get 30.
            PreviousText.fontSize = (PreviousText.text.Length <= 20) ? 36 : 30;
        }

        // Contouring sessions and the eyebrow filling stage never ask the branch question. Neither
        // does the showing right after an answer was picked, because ShowOverview is then true. A
        // node with exactly two options uses the two-answer layout; any other count uses the
        // three-answer one.
        if (_tracker.Session == TutorialTracker.SessionType.Contouring)
        {
            _displayStandard();
        }
        else if (_tracker.StageNode.HasOptions && _tracker.CurrentStage.StageID != StringIDs.ID_STAGE_EYEBROW_FILLING && _tracker.ShowOverview == false)
        {
            if (_tracker.StageNode.GetOptions().Count == 2)
            {
                _displayTwoOptions();
            }
            else
            {
                _displayThreeOptions();
            }
        }
        else
        {
            _displayStandard();
        }
    }

    protected override void _setData(params object[] args)
    {
        base._setData(args);

        _tracker = args[0] as TutorialTracker;
        MonoSingletonPersistent<AppController>.Instance.SetState(AppState.InTutorials);
        // A new session adds the look to the user's data here, before _onShow saves its progress.
        if (_tracker.Session == TutorialTracker.SessionType.New)
        {
            UserData.Current.Data.NewLook(_tracker.Style, _tracker.Look);
        }
        else if (_tracker.Session == TutorialTracker.SessionType.Trial)
        {
            FacebookAnalytics.TrialStarted(_tracker.Look.LookName);
        }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// View and skip are both offered only when there is a next stage and the session is New or
    /// Load. Otherwise only View is set up, plus Complete Tutorial on the last stage. ShowOverview
    /// is cleared at the end so a later showing can ask the branch question again.
    /// </summary>
    private void _displayStandard()
    {
        StageText.gameObject.SetActive(true);
        StageText.text = _tracker.CurrentStage.StageName;

        if (_tracker.HasNext() && (_tracker.Session == TutorialTracker.SessionType.New || _tracker.Session == TutorialTracker.SessionType.Load))
        {
            QuestionText.text = "Do you want to skip or view this stage?";
            Answers[0].gameObject.SetActive(true);
            Answers[0].SetAnswer("VIEW STAGE", _tracker.CurrentStage.StageID, _showStage);
            Answers[1].gameObject.SetActive(true);
            // The skip answer carries the next stage's ID, which _skipStage then selects.
            Answers[1].SetAnswer("SKIP TO " + _tracker.GetNextStage().StageName.ToUpper(), _tracker.GetNextStage().StageID, _skipStage);
            Answers[2].gameObject.SetActive(false);
        }
        else
        {
            QuestionText.text = string.Empty;
            Answers[0].SetAnswer("VIEW STAGE", _tracker.CurrentStage.StageID, _showStage);
            Answers[1].gameObject.SetActive(false);

            if (!_tracker.HasNext())
            {
                Answers[1].gameObject.SetActive(true);
                Answers[1].SetAnswer("COMPLETE TUTORIAL", _tracker.CurrentStage.StageID, _onShowComplete);
            }

            Answers[2].gameObject.SetActive(false);
        }
        MonoSingletonPersistent<AudioManager>.Instance.Play(_tracker.CurrentStage.StageAudio.Audio, AudioManager.LAYER_TUTORIAL_STAGE, AudioClear.layer, 0.0f);
        _tracker.ShowOverview = false;
    }

    private void _displayTwoOptions()
    {
        StageText.gameObject.SetActive(true);
        StageText.text = _tracker.StageNode.GetOptions()[0].Stage.StageName;
        QuestionText.text = _tracker.StageNode.Question;

        for (int i = 0; i < 2; i++)
        {
            Answers[i].gameObject.SetActive(true);
            Answers[i].SetAnswer(_tracker.StageNode.GetOptions()[i].Answer.ToUpper(), _tracker.StageNode.GetOptions()[i].Stage.StageID, _showStageAudio);
            // Every option's reveals are marked skipped until one is chosen; SelectStage unskips
            // the chosen stage.
            _tracker.SetSkip(_tracker.StageNode.GetOptions()[i].Stage.StageID, true);
        }

        Answers[2].gameObject.SetActive(false);
    }

    /// <summary>
    /// Options 0 to 2 are read, so the node must have at least three options and Answers three
    /// entries.
    /// </summary>
    private void _displayThreeOptions()
    {
        StageText.gameObject.SetActive(false);
        QuestionText.text = _tracker.StageNode.Question;

        for (int i = 0; i < 3; i++)
        {
            Answers[i].gameObject.SetActive(true);
            Answers[i].SetAnswer(_tracker.StageNode.GetOptions()[i].Answer.ToUpper(), _tracker.StageNode.GetOptions()[i].Stage.StageID, _showStageAudio);
            _tracker.SetSkip(_tracker.StageNode.GetOptions()[i].Stage.StageID, true);
        }
    }

    /// <summary>
    /// Contouring stays behind a purchase. Once bought, the callback re-shows this screen with
    /// contouring selected; any other stage goes straight to required products.
    /// </summary>
    private void _showStage(string id)
    {
        if (id == "ID_Stage_Contouring" && !IAPManager.Instance.HasPurchased(IAPManager.PurchaseID_Contouring))
        {
            MonoSingletonPersistent<UIManager>.Instance.ShowStylePurchase(IAPManager.PurchaseID_Contouring, _onContourPurchase);
        }
        else
        {
            _tracker.SelectStage(id);
            MonoSingletonPersistent<UIManager>.Instance.ShowRequiredProducts(false, false, _tracker);
        }

        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_SHOW_STAGE, GetScreenName());
    }

    private void _showStageAudio(string id)
    {
        if (id == "ID_Stage_Contouring" && !IAPManager.Instance.HasPurchased(IAPManager.PurchaseID_Contouring))
        {
            MonoSingletonPersistent<UIManager>.Instance.ShowStylePurchase(IAPManager.PurchaseID_Contouring, _onContourPurchase);
        }
        else
        {
            _tracker.SelectStage(id);
            _tracker.ShowOverview = true;
            MonoSingletonPersistent<UIManager>.Instance.ShowStageOverview(false, false, _tracker);
        }
    }

    /// <summary>
    /// Pushes the current stage as completed without moving, then selects the skipped-to stage and
    /// shows this screen for it.
    /// </summary>
    private void _skipStage(string id)
    {
        _tracker.CompleteStage(false);
        _tracker.SelectStage(id);
        MonoSingletonPersistent<UIManager>.Instance.ShowStageOverview(false, false, _tracker);
        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_SKIP_STAGE, GetScreenName());
    }

    /// <summary>
    /// Once contouring is bought, this acts like picking the contouring answer in _showStageAudio.
    /// </summary>
    private void _onContourPurchase()
    {
        _tracker.SelectStage("ID_Stage_Contouring");
        _tracker.ShowOverview = true;
        MonoSingletonPersistent<UIManager>.Instance.ShowStageOverview(false, false, _tracker);
    }

    private void _onShowComplete(string id)
    {
        MonoSingletonPersistent<UIManager>.Instance.ShowTutorialComplete(false, false, _tracker);
    }
    #endregion
}
