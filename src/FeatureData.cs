/*
 * Groups the editor-assigned shape, colour and slider assets that describe a mannequin's face.
 * GetFeatureOrder pairs each asset with the matching public field of a MannequinDataItem, found by
 * reflection, and returns the pairs in a fixed display order. The app's current state decides
 * whether skin colour takes part.
 */
using UnityEngine;

[System.Serializable]
public class FeatureData
{

    public FeatureGroup FaceShapes;
    public FeatureGroup BrowShapes;
    public FeatureGroup EyeShapes;
    public FeatureGroup NoseShapes;
    public FeatureGroup MouthShapes;

    public ColourGroup SkinColour;
    public ColourGroup HairColour;
    public ColourGroup BrowColour;
    public TextureColourGroup EyeColour;

    public SliderFeature Age;
    public SliderFeature Weight;

    /// <summary>
    /// Returns only the five shape groups; colour and slider assets are not included.
    /// </summary>
    public FeatureGroup[] GetFeatureGroups()
    {
        return new FeatureGroup[] { FaceShapes, BrowShapes, EyeShapes, NoseShapes, MouthShapes };
    }

    public MannequinFeature[] GetFeatureOrder(MannequinDataItem data)
    {
        int index = 0;

        MannequinFeature[] output;

        // Outside the NewUser state the array has 11 entries, with SkinColour second. For a new
        // user it has 10 and skin colour is left out, so every later feature moves down one slot:
        // hair lands at 1 instead of 2, and weight at 9 instead of 10.
        if(MonoSingletonPersistent<AppController>.Instance.State != AppState.NewUser)
        {
            output = new MannequinFeature[11];
            // GetField finds the field by its exact name and yields null if MannequinDataItem has
            // no public field of that name, so these strings must track the field names.
            output[0] = new MannequinFeatureBlend(FaceShapes, data.GetType().GetField("FaceShape"));
            output[1] = new MannequinFeatureColour(SkinColour, data.GetType().GetField("SkinColour"));
            index = 2;
        }
        else
        {
            output = new MannequinFeature[10];
            output[0] = new MannequinFeatureBlend(FaceShapes, data.GetType().GetField("FaceShape"));
            index = 1;
        }

        output[index] = new MannequinFeatureColour(HairColour, data.GetType().GetField("HairColour"));
        output[index + 1] = new MannequinFeatureBlend(BrowShapes, data.GetType().GetField("BrowShape"));
        output[index + 2] = new MannequinFeatureColour(BrowColour, data.GetType().GetField("BrowColour"));
        output[index + 3] = new MannequinFeatureBlend(EyeShapes, data.GetType().GetField("EyeShape"));
        output[index + 4] = new MannequinFeatureTexture(this.EyeColour, data.GetType().GetField("EyeColour"));
        output[index + 5] = new MannequinFeatureBlend(NoseShapes, data.GetType().GetField("NoseShape"));
        output[index + 6] = new MannequinFeatureBlend(MouthShapes, data.GetType().GetField("MouthShape"));
        // Slider features also receive the current morph value, read directly from the data rather
        // than through the reflected field.
        output[index + 7] = new MannequinFeatureSlider(Age, data.AgeMorphValue, data.GetType().GetField("AgeMorphValue"));
        output[index + 8] = new MannequinFeatureSlider(Weight, data.WeightMorphValue, data.GetType().GetField("WeightMorphValue"));

        return output;
    }
}
