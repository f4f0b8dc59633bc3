/*
 * Serializable group of stage reveals whose Index and colour data TutorialStageReveals copies into
 * each member.
 */
using UnityEngine;

[System.Serializable]
public class StageRevealData {

    public int Index;
    public MaterialColorData ColorData;
    public StageData[] StageReveal;
}
