using System.Collections.Generic;

// Data object for a style. Each style has a seperate set of looks that a user can choose, a stage flow data reference for navigating the stages of the style both completed and uncompleted, and reference to the technique data that creates a makeup stage.
public class StyleDataItem
{
    // Style ID
    public string StyleID { get; private set; }

    // Style Name
    public string StyleName { get; private set; }

    // Style description
    public string StyleDescription { get; private set; }

    // Styles contain a selection/group of looks, each according to the style that it is in.
    public LookDataItem[] Looks { get; private set; }

    // Ordered flow data to navigate the styles according to the users completed stages and chosen looks
    public StageFlow StageFlowData { get; private set; }

    // Dictionary of sets of states that make up a stage
    public Dictionary<string, StepFlow> StepFlowData { get; private set; }

    /// <summary>
    /// Stores the given references as they are; the looks array and step dictionary are not copied.
    /// </summary>
    public StyleDataItem (string id, string name, string desc, LookDataItem[] looks, StageFlow stages, Dictionary<string, StepFlow> steps)
    {
        StyleID = id;
        StyleName = name;
        StyleDescription = desc;

        Looks = looks;

        StageFlowData = stages;
        StepFlowData = steps;
    }

    // Get Stage Data using Stage ID
    public TutorialStageDataItem GetStage(string stageID)
    {
        // Returns whatever StageFlow returns for an unknown ID; nothing here checks the result.
        return StageFlowData.GetStageByID(stageID);
    }

    // Request all the steps that belong to a specific stage by ID
    public List<TutorialStepDataGroup> GetSteps(string stageID)
    {
        List<TutorialStepDataGroup> steps = new List<TutorialStepDataGroup>();

        // Step numbers are 1-based. Collection stops at the first number with no step, so a gap in
        // the numbering ends the list early.
        int stepNumber = 1;
        
        while(true)
        {
            TutorialStepDataGroup step = GetStep(stageID, stepNumber);

            if(step == null)
            {
                // No Steps left - Return list
                return steps;
            }
            else
            {
                stepNumber++;

                steps.Add(step);
            }
        }
    }

    // Gets a step using its position in the queue. 
    public TutorialStepDataGroup GetStep(string stageID, int stepNumber)
    {
        // An unknown stage ID returns null, so GetSteps gives an empty list rather than throwing.
        if(StepFlowData.ContainsKey(stageID))
        {
            StepFlowNode node = StepFlowData[stageID].GetAtStepNumber(stepNumber);

            if(node != null)
            {
                return node.Step;
            }
        }

        return null;
    }
}
