/*
 * Runs a sequence of questions. _setData stores them, each show restarts at the first, and every
 * question appears through the QuestionHandler while an animation plays. An answer given during
 * the animation hides the buttons and is replayed once the animation's callback clears the flag.
 * The index advances only when the question accepts the answer, and the buttons stay hidden after
 * the last question.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;


public class UIQuestions : UIBase
{
    public QuestionHandler QHandler;
    private int _questionIndex = 0;
    private QuestionDataItem[] _questions;
    /// <summary>
    /// This is true while the current question's animation plays. It is set on each display and
    /// cleared only by _onAnimationFinish.
    /// </summary>
    private bool _animationActive = true;

    public override string GetScreenName()
    {
        return AnalyticStringData.SCREEN_NAME_QUESTIONS;
    }

    /// <summary>
    /// Backing out past the first question leaves the screen when there is one to go back to;
    /// otherwise the first question stays.
    /// </summary>
    public void Back()
    {
        _questionIndex--;
        if(_questionIndex >= 0)
        {
            _displayQuestion();
        }
        else
        {
            _questionIndex = 0;
            UIManager.Instance.ShowPrevious();
        }
    }

    protected override void _onShow()
    {
        base._onShow();
        _questionIndex = 0;
        _displayQuestion();
    }
    protected override void _setData(params object[] args)
    {
        base._setData(args);
        _questions = (QuestionDataItem[])args[0];
    }
    protected override void _onHide()
    {
        base._onHide();
        GracieAnimationController.Instance.DisableAnimations();
    }

    private void _displayQuestion()
    {
        _animationActive = true;
        QHandler.gameObject.SetActive(true);
        QHandler.SetQuestion(_questions[_questionIndex].Question.Question, _questions[_questionIndex].Question.Answers, _onAnwser);
        GracieAnimationController.Instance.TriggerState(_questions[_questionIndex].Question.AnimationID, _onAnimationFinish);
    }

    private void _onAnwser(AnswerDataItem answer)
    {
        // Answers given during the animation are deferred, not dropped. The same answer is
        // replayed once the animation ends.
        if(_animationActive == true)
        {
            QHandler.gameObject.SetActive(false);
            StartCoroutine(_waitForAnswers(answer));
        }
        else
        {
            bool result = _questions[_questionIndex].SetAnswer(answer.AnswerID);

            // When SetAnswer returns false the index stays put, so the same question is shown
            // again.
            if (result == true)
            {
                _questionIndex++;
            }

            if (_questionIndex < _questions.Length)
            {
                _displayQuestion();
            }
            else
            {
                // After the last answer the index equals the array length, so no question is
                // displayed.
                QHandler.gameObject.SetActive(false);
            }
        }
       
    }

    private IEnumerator _waitForAnswers(AnswerDataItem answer)
    {
        while(_animationActive)
        {
            // Polls every 0.1 seconds until the animation callback clears the flag.
            yield return new WaitForSeconds(0.1f);
        }
        _onAnwser(answer);
    }

    private void _onAnimationFinish()
    {
        _animationActive = false;
    }
}
