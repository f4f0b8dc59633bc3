/*
 * Lets the user step through a group of features that are either morph blend shapes or eyebrow
 * shapes, driving the persistent MannequinController as the choice changes. Init selects the entry
 * matching the mannequin's current state, Next and Previous move the selection and update the
 * controller, and UpdateMannequin writes the chosen entry into a MannequinDataItem field through
 * reflection. An entry counts as a morph when its EyebrowID is empty and as an eyebrow otherwise.
 */
using System.Reflection;
using UnityEngine;

public class MannequinFeatureBlend : MannequinFeature
{
    private FeatureGroup    _featureGrp;

    public MannequinFeatureBlend(FeatureGroup features, FieldInfo propertyRef) : base(propertyRef)
    {
        Index = 0;
        Count = features.Features.Length;
        _featureGrp = features;
    }

    public override void Init(MannequinDataItem mannequinData)
    {
        base.Init(mannequinData);

        // The mode comes from the entry at the current Index. In morph mode the first morph in the
        // controller's active list that appears in the group wins; otherwise it is the entry whose
        // EyebrowID equals the mannequin's brow shape. With no match, Index is left unchanged.
        if (string.IsNullOrEmpty(_featureGrp.Features[Index].EyebrowID))
        {
            var morphs = MonoSingletonPersistent<MannequinController>.Instance.GetActiveMorphs();
            for (int i = 0; i < morphs.Length; i++)
            {
                for (int y = 0; y < Count; y++)
                {
                    if (_featureGrp.Features[y].MorphID == morphs[i])
                    {
                        Index = y;
                        return;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < Count; i++)
            {
                if (_featureGrp.Features[i].EyebrowID == mannequinData.BrowShape.EyebrowID)
                {
                    Index = i;
                    return;
                }
            }
        }

    }

    public override void Next()
    {
        base.Next();

        // The mode is judged on the entry being left; its morph is zeroed before moving, so only
        // the new entry's morph, set to its MorphClamp, stays applied.
        if (string.IsNullOrEmpty(_featureGrp.Features[Index].EyebrowID))
        {
            MonoSingletonPersistent<MannequinController>.Instance.SetBlendWeight(_featureGrp.Features[Index].MorphID, 0.0f);
            _nextIndex();
            MonoSingletonPersistent<MannequinController>.Instance.SetBlendWeight(_featureGrp.Features[Index].MorphID, _featureGrp.Features[Index].MorphClamp);
        }
        else
        {
            // Eyebrow entries are applied by ID through a separate SetBlendWeight overload, with
            // no old weight reset first.
            _nextIndex();
            MonoSingletonPersistent<MannequinController>.Instance.SetBlendWeight(_featureGrp.Features[Index].EyebrowID);
        }
    }

    public override void Previous()
    {
        base.Previous();

        if (string.IsNullOrEmpty(_featureGrp.Features[Index].EyebrowID))
        {
            MonoSingletonPersistent<MannequinController>.Instance.SetBlendWeight(_featureGrp.Features[Index].MorphID, 0.0f);
            _previousIndex();
            MonoSingletonPersistent<MannequinController>.Instance.SetBlendWeight(_featureGrp.Features[Index].MorphID, _featureGrp.Features[Index].MorphClamp);
        }
        else
        {
            _previousIndex();
            MonoSingletonPersistent<MannequinController>.Instance.SetBlendWeight(_featureGrp.Features[Index].EyebrowID);
        }
    }

    public override void UpdateMannequin(MannequinDataItem data)
    {
        // _propertyRef names the MannequinDataItem field that receives the selected entry.
        _propertyRef.SetValue(data, _featureGrp.Features[Index]);
    }

    public override string GetFeatureName()
    {
        return _featureGrp.Features[Index].FeatureName;
    }

    public override string GetGroupName()
    {
        return _featureGrp.GroupName;
    }

    public override AudioClip GetCategoryAudio()
    {
        return _featureGrp.FeatureAudio;
    }

    public override AudioClip GetCurrentFeatureAudio()
    {
        return _featureGrp.Features[Index].Audio;
    }

    public override Sprite GetOverlay()
    {
        return _featureGrp.Features[Index].AssetOutline;
    }

}
