/*
 * Applies a user's answer to one onboarding question. SetAnswer matches the answer ID against the
 * question asset, stores the chosen answer and dispatches on the question type. Age and skin-tone
 * answers update the active mannequin and save user data. The look question either starts the
 * contouring tutorial or hands off to an animation whose callback opens the look browser. The
 * boolean result tells the caller whether the answer took effect at once.
 */
using UnityEngine;

public class QuestionDataItem
{

    public QuestionAsset Question;

    private QuestionType _type;

    private AnswerDataItem _answer;

    public const string CONTOURING = "ID_Contour";

    public QuestionDataItem(QuestionAsset question, QuestionType qType)
    {
        Question = question;
        _type = qType;
    }

    /// <summary>
    /// Returns false when no answer has the given ID, and nothing is stored in that case.
    /// </summary>
    public bool SetAnswer(string answerID)
    {
        for (int i = 0; i < Question.Answers.Length; i++)
        {
            if (answerID == Question.Answers[i].AnswerID)
            {
                return _setAnswer(Question.Answers[i]);
            }
        }

        return false;
    }

    protected bool _setAnswer(AnswerDataItem answer)
    {
        // Kept in a field because _showBroseLooks runs later as an animation callback and reads it
        // then.
        _answer = answer;

        switch (_type)
        {
            case QuestionType.Age:
                return _answerAge();
            case QuestionType.Tone:
                return _answerTone();
            case QuestionType.Look:
                return _answerLook();
        }



        return false;
    }

    private bool _answerAge()
    {
        int age = 0;
        // A Value that is not an integer leaves the age at 0, which is still written and saved.
        int.TryParse(_answer.Value, out age);

        UserData.Current.Data.GetActiveMannequin().AgeMorphValue = age;
        UserData.Current.SaveData();

        return true;
    }

    private bool _answerTone()
    {
        UserData.Current.Data.GetActiveMannequin().SetSkinTone(_answer.Value);
        UserData.Current.SaveData();

        FacebookAnalytics.SkinToneSelectedEvent(_answer.Answer);

        return true;
    }

    /// <summary>
    /// Returns false only when the contouring answer is waiting on a purchase; _onContourPurchase
    /// is handed to the purchase screen as its callback.
    /// </summary>
    private bool _answerLook()
    {
        // Start contouring Tutorial
        if(_answer.AnswerID == CONTOURING)
        {
            // Check if contouring has been purchased. if so just do tutorial
            if(IAPManager.Instance.HasPurchased(IAPManager.PurchaseID_Contouring))
            {
                _onContourPurchase();
                return true;
            }

            MonoSingletonPersistent<UIManager>.Instance.ShowStylePurchase(IAPManager.PurchaseID_Contouring, _onContourPurchase);

            return false;
        }

        // The look browser is opened from the callback passed here, not directly.
        MonoSingletonPersistent<GracieAnimationController>.Instance.TriggerState(GracieAnimationController.ON_QUESTIONS_COMPLETE, _showBroseLooks);
        MonoSingletonPersistent<GracieAnimationController>.Instance.Cam.GetComponent<Animator>().Play("Start");

        return true;
    }

    private void _onContourPurchase()
    {
        // Always uses the first style and its first look, so both Styles and Looks must be
        // non-empty.
        StyleDataItem item = MonoSingletonPersistent<DataManager>.Instance.Styles.Styles[0];

        LookBuilder builder = new LookBuilder(MonoSingletonPersistent<MannequinController>.Instance.MakeupEffects, UserData.Current.Data.GetActiveMannequin());

        builder.BuildLook(item, item.Looks[0]);


        MonoSingletonPersistent<GracieAnimationController>.Instance.DisableAnimations();

        MonoSingletonPersistent<UIManager>.Instance.ShowStageOverview(false, false, new TutorialTracker(item, item.Looks[0], "ID_Stage_Contouring", TutorialTracker.SessionType.Contouring, builder.Colours));
    }

    private void _showBroseLooks()
    {
        // The answer's Value serves as the style ID for the browser.
        MonoSingletonPersistent<UIManager>.Instance.ShowBrowseLooks(false, false, MonoSingletonPersistent<DataManager>.Instance.Styles.GetStyle(_answer.Value));

        FacebookAnalytics.StyleSelectedEvent(_answer.Answer);
    }
    public enum QuestionType
    {
        Age,
        Tone,
        Look
    }

}
