// Mannequin Data Conatiner

public class MannequinDataItem
{
    // Mannequin Name for UI
    public string ManneqinName;

    // Mannequin Features
    public FeatureDataItem FaceShape;
    public FeatureDataItem BrowShape;
    public FeatureDataItem EyeShape;
    public FeatureDataItem NoseShape;
    public FeatureDataItem MouthShape;

    // Mannequin Styles
    public ColourDataItem SkinColour;
    public ColourDataItem HairColour;
    public ColourDataItem BrowColour;
    public TextureColourDataItem EyeColour;

    // Mannequin Morphs:
    public int AgeMorphValue;
    public int WeightMorphValue;

    // Constructor for default mannequin when no save file exsists
    public MannequinDataItem()
    {
        ManneqinName = "My Makeup Mannequin";

        // Building a mannequin needs the DataManager singleton's feature data ready, because every
        // default is read from it.
        FeatureData features = MonoSingletonPersistent<DataManager>.Instance.Features;

        // Select defaults for default mannequin
        this.FaceShape = features.FaceShapes.Features[0];
        this.BrowShape = features.BrowShapes.Features[0];
        this.EyeShape = features.EyeShapes.Features[0];
        this.NoseShape = features.NoseShapes.Features[0];
        this.MouthShape = features.MouthShapes.Features[0];

        this.SkinColour = features.SkinColour.Colours[0];
        this.HairColour = features.HairColour.Colours[0];
        this.BrowColour = features.BrowColour.Colours[0];
        this.EyeColour = features.EyeColour.Textures[0];

        this.AgeMorphValue = 0;
        this.WeightMorphValue = 0;
    }

    /// <summary>
    /// A new array is built on each call, always in the order face, brow, eye, nose, mouth. Colours
    /// and morph values are not included.
    /// </summary>
    public FeatureDataItem[] GetAllFeatures()
    {
        return new FeatureDataItem[]
        {
            FaceShape,
            BrowShape,
            EyeShape,
            NoseShape,
            MouthShape
        };
    }

    public void SetSkinTone(string toneID)
    {
        ColourGroup skintones = MonoSingletonPersistent<DataManager>.Instance.Features.SkinColour;

        // Only the skin colour is replaced, looked up by ID in the skin tone group. What happens
        // for an unknown ID is decided inside FindColour.
        SkinColour = skintones.FindColour(toneID, true);
    }
}
