/*
 * Asset listing tutorial animations in one array per product step and serving them by ID.
 * LoadAnimations must run before GetAnimation: it walks every public field by reflection and
 * indexes each animation under its ID. GetAnimation returns null for the contouring and "NULL"
 * IDs, for debug builds without animation linking, and for unknown IDs.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[CreateAssetMenu(fileName = "Tutorial Animations", menuName = "Data/TutorialAnimations", order = 0)]
public class TutorialAnimations : ScriptableObject
{
    public TutorialAnimationAsset[] SkinCleansingAnimations;

    public TutorialAnimationAsset[] TonerAnimations;

    public TutorialAnimationAsset[] MoisturiserAnimations;

    public TutorialAnimationAsset[] ConcealerAnimations;

    public TutorialAnimationAsset[] FoundationAnimations;

    public TutorialAnimationAsset[] EyeshadowPrimerAnimations;

    public TutorialAnimationAsset[] TranslucentPowderAnimations;

    public TutorialAnimationAsset[] BronzerAnimations;

    public TutorialAnimationAsset[] ContouringAnimations;

    public TutorialAnimationAsset[] EyebrowFillingAnimations;

    public TutorialAnimationAsset[] EyeshadowProductAnimations;

    public TutorialAnimationAsset[] EyeshadowAnimations_2;

    public TutorialAnimationAsset[] EyeshadowAnimations_4;

    public TutorialAnimationAsset[] EyeshadowAnimations_6;

    public TutorialAnimationAsset[] EyeshadowAnimations_8;

    public TutorialAnimationAsset[] EyeshadowAnimations_10;

    public TutorialAnimationAsset[] EyeLinerAnimations;

    public TutorialAnimationAsset[] EyeLashCurlerAnimations;

    public TutorialAnimationAsset[] FalseLashesAnimations;

    public TutorialAnimationAsset[] MascaraAnimations;

    public TutorialAnimationAsset[] BlusherAnimations;

    public TutorialAnimationAsset[] LipLinerAnimations;

    public TutorialAnimationAsset[] LipstickAnimations;

    public TutorialAnimationAsset[] LipGlossAnimations;

    public TutorialAnimationAsset[] FixingSprayAnimations;



    Dictionary<string, TutorialAnimationAsset> _animations;

    public void LoadAnimations()
    {
        _animations = new Dictionary<string, TutorialAnimationAsset>();
        // GetFields returns public fields only, so the private dictionary and ID constant are
        // skipped, and any new public TutorialAnimationAsset[] field is indexed with no other
        // change.
        foreach (FieldInfo field in this.GetType().GetFields())
        {
            TutorialAnimationAsset[] animationList = field.GetValue(this) as TutorialAnimationAsset[];
            // Fields that aren't TutorialAnimationAsset arrays, or hold null, give null here and
            // are skipped.
            if(animationList == null)
            {
                continue;
            }
            for (int i = 0; i < animationList.Length; i++)
            {
                // The first asset seen with an ID is kept and later ones are only logged;
                // GetFields has no guaranteed order, so across arrays which one wins isn't fixed.
                // A null entry or null ID throws here.
                if (!_animations.ContainsKey(animationList[i].ID))
                {
                    _animations.Add(animationList[i].ID, animationList[i]);
                }
                else
                {
                    Debug.LogError("Data Error :: Duplicate Animation ID Found : " + animationList[i].ID);
                }
            }
        }
    }

	public TutorialAnimationAsset GetAnimation(string id)
	{
        if ((id == CONTOURING_STRING_ID) || (id == "NULL"))
        {
            return null;
        }

        // Mirrors the skip in TutorialAnimationData.LoadData, where the dictionary is never built.
        if (!Config.LINK_ANIMATIONS && Debug.isDebugBuild)
        {
            return null;
        }

        TutorialAnimationAsset animation;
        _animations.TryGetValue(id, out animation);
        if(animation == null)
        {
            Debug.LogError("Error :: Invalid Animation ID : " + id);
        }
        return animation;
	}

    private static string CONTOURING_STRING_ID = "ID_Contouring";

}
