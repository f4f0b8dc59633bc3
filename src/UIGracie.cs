/*
 * Plays the intro animations in order and then moves to the next screen. _runAnimation passes
 * itself to TriggerState as the completion callback, so each finished animation starts the next
 * one, and running past the end calls ShowNext.
 */
using UnityEngine;

public class UIGracie : UIBase
{
    private int _index;
    private string[] _animations;

    public override string GetScreenName()
    {
        return AnalyticStringData.SCREEN_NAME_INTODUCTION;
    }

    protected override void _onShow()
    {
        base._onShow();

        _index = 0;

        _animations = new string[]
        {
            GracieAnimationController.INTRO_1,
        };

        _runAnimation();
    }

    private void _runAnimation()
    {
        // With the single entry: index 0 triggers INTRO_1 and becomes 1; the callback then sees 1
        // == Length and completes.
        if (_index == _animations.Length)
        {
            _onAnimationComplete();
            return;
        }

        GracieAnimationController.Instance.TriggerState(_animations[_index], _runAnimation);
        _index++;
    }

    private void _onAnimationComplete()
    {
        UIManager.Instance.ShowNext();
    }
}
