/*
 * Walks the consultation questions through the running app: the skin-tone answer, the
 * makeover-style answer, the back button and the start menu for new and returning users.
 * QuestionHandler is fetched from the UI manager on each use, so it follows the live instance
 * after a restart. Tests answer by clicking buttons or calling OnButtonClicked, then advance
 * simulated time so animations finish before the next screen is checked. Returning users come from
 * _startReturningUser, which can seed the saved data with a look.
 */
using UnityEngine;
using Xunit;

public class ConsultationTests
{
    static QuestionHandler Handler { get { return UIManager.Instance.Questions.QHandler; } }

    [Fact]
    public void NewUserAnswersToneAndStyleAndBrowsesLooks()
    {
        App.Start();
        App.Run(4f);
        // The third answer button is Medium, and the tone is saved as soon as it is clicked.
        Handler.AnswerContainer.GetComponentsInChildren<AnswerButton>()[2].OnClick();
        Assert.Equal(SkinTone.Medium, UserData.Current.Data.GetActiveMannequin().SkinColour.Tone);
        App.Run(3.5f);
        Assert.Equal(DataManager.Instance.Questions.MakeoverStyleNewUser.Question, Handler.Question.text);
        Handler.OnButtonClicked(1);
        App.Run(2f);
        Assert.Equal("Questions Screen", App.Screen);
        Assert.Contains("FB.LogAppEvent: Tutorial Update {UI Name=Questions Screen, Time Elapsed=10}", Debug.Lines);
        Assert.Empty(PlayerLoop.Exceptions);
        App.Run(1.5f);
        Assert.Equal("Browse Looks", App.Screen);
        // Her callback ran at her idle once: idle again after another state, the style is not chosen again.
        var gracie = GracieAnimationController.Instance;
        gracie.RunAnimationLoop();
        gracie.Gracie.GetComponent<Animator>().Play("Consultation_2");
        App.Run(4f);
        Assert.Single(Debug.Lines, l => l.StartsWith("FB.LogAppEvent: Style Selected"));

        // Restarting on the saved folder keeps the chosen tone.
        App.Start(freshFolder: false);
        Assert.Equal(SkinTone.Medium, UserData.Current.Data.GetActiveMannequin().SkinColour.Tone);
    }

    [Fact]
    public void AnswerDuringTheAnimationWaitsAndBackWalksBack()
    {
        App.Start();
        App.Run(1f);
        // Clicked at one second, while the intro still runs: the handler hides, and the fourth
        // answer, Olive, applies only once the animation ends.
        Handler.OnButtonClicked(3);
        Assert.False(Handler.gameObject.activeSelf);
        Assert.NotEqual(SkinTone.Olive, UserData.Current.Data.GetActiveMannequin().SkinColour.Tone);
        App.Run(3f);
        Assert.Equal(SkinTone.Olive, UserData.Current.Data.GetActiveMannequin().SkinColour.Tone);
        Assert.True(Handler.gameObject.activeSelf);
        Assert.Equal(DataManager.Instance.Questions.MakeoverStyleNewUser.Question, Handler.Question.text);

        // Back from the style question returns to the tone question.
        UIManager.Instance.Questions.Back();
        Assert.Equal(DataManager.Instance.Questions.SkinTone.Question, Handler.Question.text);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    static void _startReturningUser(bool withLook)
    {
        // The callback receives the user data; with withLook it adds look 0 of the second style.
        App.StartReturningUser(data =>
        {
            var style = DataManager.Instance.Styles.Styles[1];
            if (withLook) data.NewLook(style, style.Looks[0]);
        });
    }

    [Fact]
    public void AnswerThatIsNotTakenKeepsTheQuestion()
    {
        _startReturningUser(false);
        var colour = UserData.Current.Data.GetActiveMannequin().SkinColour;
        var tone = new QuestionDataItem(DataManager.Instance.Questions.SkinTone, QuestionDataItem.QuestionType.Tone);
        // An unknown answer id returns false and leaves the mannequin's colour as the same
        // instance.
        Assert.False(tone.SetAnswer("ID_Tone_Unknown"));
        Assert.Same(colour, UserData.Current.Data.GetActiveMannequin().SkinColour);
    }

    [Fact]
    public void ReturningUserStartsANewLookOrContinuesASavedOne()
    {
        _startReturningUser(false);
        // With no saved look, Continue is disabled.
        Assert.False(UIManager.Instance.StartMenu.ContinueBtn.interactable);
        UIManager.Instance.StartMenu.StartNewLook();
        Assert.Equal("Questions Screen", App.Screen);
        Assert.Equal(DataManager.Instance.Questions.MakeoverStyle.Question, Handler.Question.text);

        _startReturningUser(true);
        Assert.True(UIManager.Instance.StartMenu.ContinueBtn.interactable);
        UIManager.Instance.StartMenu.ContinueLook();
        Assert.Equal("Look Book", App.Screen);
        var row = Assert.Single(UIManager.Instance.LookBook.Scroller.Content.GetComponentsInChildren<LookBookElement>());
        // The one row describes the saved look, starting with its upper-cased name.
        Assert.StartsWith(DataManager.Instance.Styles.Styles[1].Looks[0].LookName.ToUpper(), row.Description.text);

        // Back past the first question leaves the questions for the screen kept on the back stack.
        UIManager.Instance.LookBook.OnNewLook();
        UIManager.Instance.Questions.Back();
        Assert.Equal("Welcome Back", App.Screen);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void BackOnTheFirstQuestionWithNothingBehindKeepsTheQuestion()
    {
        _startReturningUser(false);
        UIManager.Instance.StartMenu.StartNewLook();
        App.Run(4f);
        // With nothing on the back stack, Back leaves the first question on screen, and answering
        // it still leads on to browsing.
        UIManager.Instance.Questions.Back();
        Assert.Equal("Questions Screen", App.Screen);
        Handler.OnButtonClicked(1);
        App.Run(4f);
        Assert.Equal("Browse Looks", App.Screen);
    }
}
