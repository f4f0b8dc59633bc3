/*
 * Builds a makeup look for one mannequin. For each option of every stage in a style, it picks the
 * tutorial step variant that matches the mannequin's features, records that step's colour by step
 * ID and writes the colour into the step's stage reveal. Eyebrow filling is then recoloured from
 * the mannequin's brow colour, the lipstick colour is sent to the face tracker, and contouring
 * fills five colour channels. Each stage reveal is also stored in the handler's look data at its
 * own index, so the handler holds the new reveals once BuildLook returns.
 */
using System.Collections.Generic;
using UnityEngine;

public class LookBuilder
{
    /// <summary>
    /// Replaced on each BuildLook call, so colours from an earlier look do not carry over.
    /// </summary>
    public LookBuilderData Colours;

    private MakeupHandler _handler;
    private MannequinDataItem _mannequin;

    public LookBuilder(MakeupHandler handler, MannequinDataItem mannequin)
    {
        _handler = handler;
        _mannequin = mannequin;
    }

    public void BuildLook(StyleDataItem style, LookDataItem look)
    {
        Colours = new LookBuilderData();

        // Resets the handler's stage and step counters to the start before the new look is
        // applied.
        _handler._StageNumber=0;
        _handler._StepNum=0;

        List<StageFlowNode> stages = style.StageFlowData.GetAsList();

        for (int i = 0; i < stages.Count; i++)
        {
            for (int ii = 0; ii < stages[i].GetOptions().Count; ii++)
            {
                List<TutorialStepDataGroup> steps = style.GetSteps(stages[i].GetOptions()[ii].Stage.StageID);

                _setupSteps(stages[i].GetOptions()[ii].Stage.StageID, look, steps);

                // This runs after _setupSteps for the same steps, so the brow colour replaces any
                // colour that _setupSteps gave them.
                if (stages[i].GetOptions()[ii].Stage.StageID == StringIDs.ID_STAGE_EYEBROW_FILLING)
                {
                    _setBrowFillColours(steps);
                }

                if (stages[i].GetOptions()[ii].Stage.StageID == StringIDs.ID_STAGE_LIPSTICK)
                {
                    SkinTone tone = UserData.Current.Data.GetActiveMannequin().SkinColour.Tone;
                    // Uses the first lipstick step's colour property for the current skin tone; an
                    // empty lipstick step list throws here.
                    Color colour = look.LookColours.GetColour(tone, style.GetSteps(StringIDs.ID_STAGE_LIPSTICK)[0].ColourPropertyID);

                    FaceTracker.Instance.Lipstick.SetColour(colour);
                }

                if (stages[i].GetOptions()[ii].Stage.StageID == StringIDs.ID_STAGE_CONTOURING)
                {
                    _setContourColours(look, steps);
                }
            } 
        }
    }

    /// <summary>
    /// Gives every step with a colour property its colour for the current skin tone, and writes
    /// that colour into the reveal channel named by ColourIndex.
    /// </summary>
    private void _setupSteps(string stageID, LookDataItem look, List<TutorialStepDataGroup> steps)
    {
        SkinTone tone = UserData.Current.Data.GetActiveMannequin().SkinColour.Tone;

        TutorialStepDataItem data;

        for (int i = 0; i < steps.Count; i++)
        {
            data = steps[i].MatchingFeatures(_mannequin.GetAllFeatures());

            if (data.StageReveal != null)
            {
                // Entries are keyed by the reveal's own Index, so a later step with the same index
                // replaces an earlier one.
                _handler._LookData._StageData[data.StageReveal.Index] = data.StageReveal;
                Colours.LinkStageReveal(stageID, data.StageReveal);
            }

            if (steps[i].ColourPropertyID != MakeupColourGroup.ColourProperty.None)
            {
                Color colour = look.LookColours.GetColour(tone, steps[i].ColourPropertyID);
                Colours.AddColour(data.StepID, colour);

                if (data.StageReveal != null)
                {
                    data.StageReveal._MaterialValue._ColorData.SetChannelByIndex(steps[i].ColourIndex, colour);

                    // The finish comes from the look for the same colour property, so a step's
                    // iridescence follows its colour.
                    data.StageReveal._Iridescence._EyeshadowType = look.LookColours.GetIridescence(steps[i].ColourPropertyID);
                }
            }
        }
    }

    /// <summary>
    /// Gives every step the mannequin's brow colour whatever its ColourPropertyID, writes it into
    /// the step's ColourIndex channel and stores the reveal in the handler's look data.
    /// </summary>
    private void _setBrowFillColours(List<TutorialStepDataGroup> steps)
    {
        TutorialStepDataItem data;

        Color colour = _handler._EyebrowColour.GetColourByID(_mannequin.BrowColour.ColourID);

        for (int i = 0; i < steps.Count; i++)
        {
            data = steps[i].MatchingFeatures(_mannequin.GetAllFeatures());

            Colours.AddColour(data.StepID, colour);

            if (data.StageReveal != null)
            {
                _handler._LookData._StageData[data.StageReveal.Index] = data.StageReveal;

                data.StageReveal._MaterialValue._ColorData.SetChannelByIndex(steps[i].ColourIndex, colour);
            }
        }
    }

    /// <summary>
    /// Fills channels 0 to 4 of one reveal with the contouring colours in the order 1, 2, 1, 2, 3.
    /// </summary>
    private void _setContourColours(LookDataItem look, List<TutorialStepDataGroup> steps)
    {
        SkinTone tone = UserData.Current.Data.GetActiveMannequin().SkinColour.Tone;
        TutorialStepDataItem data;

        for (int i = 0; i < steps.Count; i++)
        {
            data = steps[i].MatchingFeatures(_mannequin.GetAllFeatures());

            if (data.StageReveal != null)
            {
                data.StageReveal._MaterialValue._ColorData.SetChannelByIndex(0, look.LookColours.GetColour(tone, MakeupColourGroup.ColourProperty.Contouring_1));
                data.StageReveal._MaterialValue._ColorData.SetChannelByIndex(1, look.LookColours.GetColour(tone, MakeupColourGroup.ColourProperty.Contouring_2));
                data.StageReveal._MaterialValue._ColorData.SetChannelByIndex(2, look.LookColours.GetColour(tone, MakeupColourGroup.ColourProperty.Contouring_1));
                data.StageReveal._MaterialValue._ColorData.SetChannelByIndex(3, look.LookColours.GetColour(tone, MakeupColourGroup.ColourProperty.Contouring_2));
                data.StageReveal._MaterialValue._ColorData.SetChannelByIndex(4, look.LookColours.GetColour(tone, MakeupColourGroup.ColourProperty.Contouring_3));

                // Only the first step that has a stage reveal is recoloured; later steps keep what
                // _setupSteps gave them.
                break;
            }
        }
    }
}
