/*
 * Holds the animation and stage-reveal tables and builds both lookups, skipped only in debug
 * builds with animation linking turned off.
 */
using UnityEngine;

[System.Serializable]
public class TutorialAnimationData
{
    public TutorialAnimations Animations;
    public TutorialStageReveals StageReveals;

    public void LoadData()
    {
        if (Config.LINK_ANIMATIONS || !Debug.isDebugBuild) {
            Animations.LoadAnimations();
            StageReveals.LoadStageReveals();
        }


    }
}
