/*
 * Tracks one tutorial run through a style's stage flow. It holds the current stage ID, that
 * stage's steps, the flow node and option it falls in, and a stack of completed stage IDs used for
 * going back. Every stage change goes through _setStage, which reloads Steps and locates the node.
 * CompleteStage pushes the current stage and BackStage pops it. The tracker also tells the
 * mannequin's makeup effects which reveals to skip: four fixed stages are marked skipped at
 * creation, and stages are unskipped as they are selected or restored.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TutorialTracker
{
    public enum SessionType
    {
        New,
        Load,
        Trial,
        Contouring
    }

    public List<StageFlowNode> Stages;
    public List<TutorialStepDataGroup> Steps;
    public bool ShowOverview;

    public TutorialTracker(StyleDataItem style, LookDataItem look, string stageID, SessionType sType, LookBuilderData colours)
    {
        _setData(style, look, stageID, sType, colours);
    }

    /// <summary>
    /// Restores a saved run. The completed IDs are pushed in array order, so the last one ends on
    /// top, matching the oldest-first order that GetCompletedStages returns; each one is also
    /// unskipped.
    /// </summary>
    public TutorialTracker(StyleDataItem style, LookDataItem look, string stageID, string[] completeStages, SessionType sType, LookBuilderData colours)
    {
        _setData(style, look, stageID, sType, colours);

        for (int i = 0; i < completeStages.Length; i++)
        {
            _completeStages.Push(completeStages[i]);
            SetSkip(completeStages[i], false);
        }
    }

    public StyleDataItem Style { get; private set; }

    public LookDataItem Look { get; private set; }

    public SessionType Session { get; private set; }

    public int StartingStepIndex { get; private set; }

    public StageFlowNode StageNode
    {
        get { return Stages[_stageIndex]; }
    }

    public TutorialStageDataItem CurrentStage
    {
        get { return Style.GetStage(_stageID); }
    }

    public void SelectStage(string id)
    {
        _setStage(id);
        SetSkip(id, false);
    }

    /// <summary>
    /// HasPrevious must be true, or Pop throws on the empty stack. The popped stage becomes current
    /// again without being pushed back, and the run restarts at its first step.
    /// </summary>
    public void BackStage()
    {
        ShowOverview = false;
        _setStage(_completeStages.Pop());
        StartingStepIndex = 0;
    }

    /// <summary>
    /// Only moves to the option's GoTo stage when setNext is true; otherwise the caller selects the
    /// next stage itself.
    /// </summary>
    public void CompleteStage(bool setNext = false)
    {
        _completeStages.Push(_stageID);
        if (setNext)
        {
            _setStage(_currentOption.GoTo);
        }
    }

    public bool HasPrevious()
    {
        return _completeStages.Count > 0;
    }

    public bool HasNext()
    {
        return !string.IsNullOrEmpty(_currentOption.GoTo);
    }

    public string GetPreviousName()
    {
        return Style.GetStage(_completeStages.Peek()).StageName;
    }

    public TutorialStageDataItem GetNextStage()
    {
        return Style.GetStage(_currentOption.GoTo);
    }

    public bool IsComplete()
    {
        return (_stageIndex >= Stages.Count);
    }

    /// <summary>
    /// Stack.ToArray gives newest first, so the swap loop reverses it to oldest first: pushes A, B,
    /// C give [C, B, A] and then [A, B, C].
    /// </summary>
    public string[] GetCompletedStages()
    {
        string temp;
        string[] completed = _completeStages.ToArray();
        for (int i = 0, j = completed.Length - 1; i < j; i++, j--)
        {
            temp = completed[i];
            completed[i] = completed[j];
            completed[j] = temp;
        }
        return completed;
    }

    /// <summary>
    /// Returns the lowest reveal Index for the stage, or int.MaxValue when the stage has no
    /// reveals.
    /// </summary>
    public int GetRevealIndex(string stageID)
    {
        int index = int.MaxValue;
        List<StageData> reveals = _colours.GetRevealsForStage(stageID);
        for (int i = 0; i < reveals.Count; i++)
        {
            if (reveals[i].Index < index)
            {
                index = reveals[i].Index;
            }
        }
        return index;
    }

    /// <summary>
    /// The second blusher step replaces the stored alpha with the fixed pot alpha.
    /// </summary>
    public Color GetColour(string stepID)
    {
        Color c = _colours.GetColour(stepID);
        if (stepID == StringIDs.ID_STEP_BLUSHER_2)
        {
            c.a = MakeupColour.BLUSHER_POT_ALPHA;
        }

        return c;
    }

    /// <summary>
    /// Applies the flag to every reveal listed for the stage.
    /// </summary>
    public void SetSkip(string id, bool skip)
    {
        List<StageData> reveals = _colours.GetRevealsForStage(id);
        for (int i = 0; i < reveals.Count; i++)
        {
            MonoSingletonPersistent<MannequinController>.Instance.MakeupEffects.SetSkip(reveals[i].StageID, skip);
        }
    }

    #region Private methods
    /// <summary>
    /// _colours is set after _setStage, which does not read it. It must be set before the skip loop
    /// below, which calls SetSkip.
    /// </summary>
    private void _setData(StyleDataItem style, LookDataItem look, string stageID, SessionType sType, LookBuilderData colours)
    {
        Style = style;
        Look = look;
        Session = sType;
        Stages = style.StageFlowData.GetAsList();
        _completeStages = new Stack<string>();
        _setStage(stageID);
        _colours = colours;

        TutorialStageDataItem stage;
        // These four stages have their reveals marked skipped each time a tracker is built;
        // selecting one later through SelectStage unskips it.
        string[] skipped = { StringIDs.ID_STAGE_BRONZER, StringIDs.ID_STAGE_CONTOURING, StringIDs.ID_STAGE_EYE_LASH_CURLER, StringIDs.ID_STAGE_FALSE_LASHES };
        for (int i = 0; i < skipped.Length; i++)
        {
            stage = MonoSingletonPersistent<DataManager>.Instance.Styles.GetStage(skipped[i]);
            SetSkip(stage.StageID, true);
        }
    }

    /// <summary>
    /// Takes the first node whose stage IDs contain ID, then the option in it for that ID. If
    /// nothing matches, _stageIndex and _currentOption keep their earlier values.
    /// </summary>
    private void _findNode(string ID)
    {
        for (int i = 0; i < Stages.Count; i++)
        {
            if (Stages[i].GetStageIDs().Contains(ID))
            {
                _stageIndex = i;
                for (int j = 0; j < Stages[i].GetOptions().Count; j++)
                {
                    if (Stages[i].GetOptions()[j].Stage.StageID == ID)
                    {
                        _currentOption = Stages[i].GetOptions()[j];
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// _stageID is set first because both GetSteps and _findNode work from it.
    /// </summary>
    private void _setStage(string id)
    {
        _stageID = id;
        Steps = Style.GetSteps(_stageID);
        _findNode(_stageID);
    }
    #endregion

    #region Private variables
    private StageFlowDataItem _currentOption;
    private int _stageIndex = 0;
    private string _stageID;

    private Stack<string> _completeStages;

    private LookBuilderData _colours;
    #endregion
}
