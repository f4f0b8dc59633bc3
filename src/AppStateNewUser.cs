using UnityEngine;

/// <summary>
/// App state new user.
/// 
/// this class focuses on the state of the app for brand new users.
/// </summary>
public class AppStateNewUser : AppStateBase {

    GameObject _tickerObject;

    protected override void _runState()
    {
        base._runState();
        Debug.Log("AppStateNewUser");
        // The flag is set before the question UI is built.
        UserData.Current.Session.FirstSession = true;
        MonoSingletonPersistent<UIManager>.Instance.ShowGracie(false, false);
        MonoSingletonPersistent<UIManager>.Instance.ShowQuestions(true, false, _buildQuestions());
        // The ticker object lives only as long as this state and is destroyed in _onStateEnd.
        _tickerObject = new GameObject();
        _tickerObject.AddComponent<TutorialTicker>();
    }

    protected override void _onStateEnd()
    {
        base._onStateEnd();
        UnityEngine.Object.Destroy(_tickerObject);
    }
    /// <summary>
    /// Builds the questions.
    /// New uses only have to answer 2 questions
    /// </summary>
    /// <returns>The questions.</returns>
    private QuestionDataItem[] _buildQuestions()
    {
        // Exactly two questions, tone first and look second.
        QuestionDataItem[] toReturn = new QuestionDataItem[2];
        toReturn[0] = new QuestionDataItem(MonoSingletonPersistent<DataManager>.Instance.Questions.SkinTone, QuestionDataItem.QuestionType.Tone);
        toReturn[1] = new QuestionDataItem(MonoSingletonPersistent<DataManager>.Instance.Questions.MakeoverStyleNewUser, QuestionDataItem.QuestionType.Look);
        return toReturn;
    }
}
