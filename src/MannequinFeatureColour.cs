/*
 * Cycles through a group of colours for one target (brow, hair or skin) and applies each choice
 * through MannequinController. Init picks the entry whose ColourID matches the mannequin's stored
 * colour for that target; Next and Previous move the selection and push it to the controller, and
 * UpdateMannequin writes the chosen colour into a MannequinDataItem field by reflection.
 */
using System.Reflection;
using UnityEngine;

public class MannequinFeatureColour : MannequinFeature
{
    private ColourGroup     _colourGrp;

    public MannequinFeatureColour(ColourGroup colour, FieldInfo propertyRef) : base(propertyRef)
    {
        _colourGrp = colour;
        Count = colour.Colours.Length;
    }

    public override void Next()
    {
        base.Next();

        _nextIndex();
        MonoSingletonPersistent<MannequinController>.Instance.SetColour(_colourGrp.Colours[Index], _colourGrp.GroupTarget);

        // A hair colour is also applied to the brows, so the brows follow the hair.
        if (_colourGrp.GroupTarget == ColourGroup.ColourGroupTarget.Hair)
        {
            MonoSingletonPersistent<MannequinController>.Instance.SetColour(_colourGrp.Colours[Index], ColourGroup.ColourGroupTarget.Brow);
        }
    }

    public override void Previous()
    {
        base.Previous();

        _previousIndex();
        MonoSingletonPersistent<MannequinController>.Instance.SetColour(_colourGrp.Colours[Index], _colourGrp.GroupTarget);

        if (_colourGrp.GroupTarget == ColourGroup.ColourGroupTarget.Hair)
        {
            MonoSingletonPersistent<MannequinController>.Instance.SetColour(_colourGrp.Colours[Index], ColourGroup.ColourGroupTarget.Brow);
        }
    }

    public override void Init(MannequinDataItem mannequinData)
    {
        base.Init(mannequinData);

        var currentID = string.Empty;

        // Only the Brow, Hair and Skin targets read a stored ID.
        switch(_colourGrp.GroupTarget)
        {
        case ColourGroup.ColourGroupTarget.Brow:
            currentID = mannequinData.BrowColour.ColourID;
            break;
        case ColourGroup.ColourGroupTarget.Hair:
            currentID = mannequinData.HairColour.ColourID;
            break;
        case ColourGroup.ColourGroupTarget.Skin:
            currentID = mannequinData.SkinColour.ColourID;
            break;
        }

        // The first matching entry wins; with no match, Index keeps its value.
        for(int i = 0; i < Count; i++)
        {
            if(_colourGrp.Colours[i].ColourID == currentID)
            {
                Index = i;
                break;
            }
        }
    }

    public override void UpdateMannequin(MannequinDataItem data)
    {
        _propertyRef.SetValue(data, _colourGrp.Colours[Index]);
    }

    public override ColourSwatch GetSwatch ()
    {
        // Skin swatches use a white tint so the swatch image shows unchanged, while other targets
        // tint the image with the colour itself.
        var color       = _colourGrp.GroupTarget == ColourGroup.ColourGroupTarget.Skin ? Color.white : _colourGrp.Colours[Index].Colour;
        return new ColourSwatch(color, _colourGrp.Colours[Index].ColourImage);
    }

    public override string GetFeatureName()
    {
        return _colourGrp.Colours[Index].ColourName;
    }

    public override AudioClip GetCategoryAudio()
    {
        return _colourGrp.FeatureAudio;
    }
}
