/*
 * Keeps one colour per step ID and a growing list of reveals per stage ID; the add and link
 * methods fill these lookups before the getters read them.
 */
using System.Collections.Generic;
using UnityEngine;

public class LookBuilderData
{
    private Dictionary<string, Color> _colours;
    private Dictionary<string, List<StageData>> _linkedReveals;

    public LookBuilderData()
    {
        _colours = new Dictionary<string, Color>();
        _linkedReveals = new Dictionary<string, List<StageData>>();
    }

    public void AddColour(string stepID, Color c)
    {
        // A repeated step ID throws instead of overwriting.
        _colours.Add(stepID, c);
    }

    public void LinkStageReveal(string stageID, StageData reveal)
    {
        if(!_linkedReveals.ContainsKey(stageID))
        {
            _linkedReveals.Add(stageID, new List<StageData>());
        }

        _linkedReveals[stageID].Add(reveal);
    }

    public List<StageData> GetRevealsForStage(string stageID)
    {
        // Throws for a stage never linked and returns the stored list itself.
        return _linkedReveals[stageID];
    }

    public Color GetColour(string stepID)
    {
        Color output = Color.clear;
        // On a miss TryGetValue writes default(Color), also transparent black, so unknown steps
        // come back clear.
        _colours.TryGetValue(stepID, out output);
        return output;
    }
}
