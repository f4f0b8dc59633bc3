using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Asset holding one stage-reveal group per product step and serving single reveals by stage ID.
/// LoadStageReveals walks every public field by reflection, stamps each reveal with its group's
/// Index and colour data, and indexes it. GetStageReveal returns null for "NULL", for debug builds
/// without animation linking, and for unknown IDs.
/// </summary>
[CreateAssetMenu(fileName = "Tutorial Stage Reveals", menuName = "Data/TutorialStageReveals", order = 0)]
public class TutorialStageReveals : ScriptableObject
{
    public StageRevealData SkinCleansingStageReveals;

    public StageRevealData TonerStageReveals;

    public StageRevealData MoisturiserStageReveals;

    public StageRevealData ConcealerStageReveals;

    public StageRevealData FoundationStageReveals;

    public StageRevealData EyeshadowPrimerStageReveals;

    public StageRevealData TranslucentPowderStageReveals;


    public StageRevealData ContouringStageReveals_1;
    public StageRevealData ContouringStageReveals_2;
    public StageRevealData ContouringStageReveals_3;
    public StageRevealData ContouringStageReveals_4;
    public StageRevealData ContouringStageReveals_5;
    public StageRevealData ContouringStageReveals_6;


    public StageRevealData BronzerStageReveals;

    public StageRevealData EyebrowFillingStageReveals;

    public StageRevealData EyeshadowStageReveals_1;
    public StageRevealData EyeshadowStageReveals_2;
    public StageRevealData EyeshadowStageReveals_3;
    public StageRevealData EyeshadowStageReveals_4;

    public StageRevealData EyeLinerStageReveals;

    public StageRevealData EyeLashCurlerStageReveals;

    public StageRevealData FalseLashesStageReveals;

    public StageRevealData MascaraStageReveals;

    public StageRevealData BlusherStageReveals;
    public StageRevealData BlusherHighligherStageReveal;

    public StageRevealData LipLinerStageReveals;
    public StageRevealData LipLinerFillStageReveals;

    public StageRevealData LipstickStageReveals;

    public StageRevealData LipGlossStageReveals;

    public StageRevealData FixingSprayStageReveals;

    Dictionary<string, StageData> _stageReveals;

    public void LoadStageReveals()
    {
        _stageReveals = new Dictionary<string, StageData>();
        StageRevealData revealData;
        // Same reflection walk as TutorialAnimations.LoadAnimations: a new public StageRevealData
        // field is picked up with no other change.
        foreach (FieldInfo field in this.GetType().GetFields())
        {
            revealData = field.GetValue(this) as StageRevealData;
            if (revealData == null)
            {
                continue;
            }
            for (int i = 0; i < revealData.StageReveal.Length; i++)
            {
                // Duplicates are logged and skipped, and also miss the Index and colour copy
                // below; which of two duplicates wins depends on GetFields order, which isn't
                // guaranteed.
                if (!_stageReveals.ContainsKey(revealData.StageReveal[i].StageID))
                {
                    // Writes into the serialized StageData itself, so a group with Index 3 leaves
                    // every member carrying Index 3 when it is later looked up.
                    revealData.StageReveal[i].Index = revealData.Index;
                    revealData.StageReveal[i]._MaterialValue._ColorData = revealData.ColorData;
                    _stageReveals.Add(revealData.StageReveal[i].StageID, revealData.StageReveal[i]);
                }
                else
                {
                    Debug.LogError("Data Error :: Duplicate Stage Reveal ID Found : " + revealData.StageReveal[i].StageID);
                }
            }
        }
    }

    public StageData GetStageReveal(string id)
    {
        if(id == "NULL")
        {
            return null;
        }

        // Mirrors the skip in TutorialAnimationData.LoadData, where this dictionary is never
        // built.
        if (!Config.LINK_ANIMATIONS && Debug.isDebugBuild)
        {
            return null;
        }

        StageData reveal;
        // Unknown IDs leave reveal null; the error is logged and null returned.
        _stageReveals.TryGetValue(id, out reveal);
        if(reveal == null)
        {
            Debug.LogError("Error :: Invalid Reveal ID : " + id);
        }
        return reveal;
    }
}
