/*
 * Welcome-back menu. It starts a new look by asking the makeover-style question, or opens the look
 * book with the user's saved looks. Continue is enabled only when at least one look exists. The
 * welcome-back animation is triggered on show, and animations are disabled on hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStartMenu : UIBase
{
    public Button ContinueBtn;

    public override string GetScreenName()
    {
        return AnalyticStringData.SCREEN_WELCOME_BACK;
    }

    public void StartNewLook()
    {
        // The question screen gets a one-element array holding the makeover-style look question.
        MonoSingletonPersistent<UIManager>.Instance.ShowQuestions(false, false, new QuestionDataItem[] { new QuestionDataItem(MonoSingletonPersistent<DataManager>.Instance.Questions.MakeoverStyle, QuestionDataItem.QuestionType.Look) });
        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_NEW_LOOK, GetScreenName());
    }

    public void ContinueLook()
    {
        MonoSingletonPersistent<UIManager>.Instance.ShowLookBook(false, true, UserData.Current.Data.Looks.ToArray());
        FacebookAnalytics.ButtonClicked(AnalyticStringData.BUTTON_ID_CONTINUE_LOOk, GetScreenName());
    }

    #region UIBase Methods
    protected override void _onShow()
    {
        base._onShow();
        if (UserData.Current.Data.Looks.Count > 0)
        {
            ContinueBtn.interactable = true;
        }
        else
        {
            ContinueBtn.interactable = false;
        }
        MonoSingletonPersistent<GracieAnimationController>.Instance.TriggerState(GracieAnimationController.WELCOME_BACK, null);
    }

    protected override void _onHide()
    {
        base._onHide();
        MonoSingletonPersistent<GracieAnimationController>.Instance.DisableAnimations();
    }
    #endregion
}
