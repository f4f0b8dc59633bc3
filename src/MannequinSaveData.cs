/*
 * Converts a mannequin into plain ID strings and two integers for the binary save file, and back
 * again. The public constructor copies the live mannequin's feature and colour IDs. GetObjectData
 * writes them under fixed key names, and the protected constructor reads them back by the same
 * names, so renaming a key stops older files from loading. ToMannequinData then looks each ID up
 * again in the DataManager feature groups to rebuild live objects.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

// Serialised save data class for saving the player progression. User Saves are propegated with their mannequins. 
[Serializable]
public class MannequinSaveData : ISerializable
{
    public string Name;

    // Save data for the mesh resources from the database
    public string FaceShapeID;
    public string BrowShapeID;
    public string EyeShapeID;
    public string NoseShapeID;
    public string MouthShapeID;

    // Save data for the style resources from the database
    public string SkinColourID;
    public string HairColourID;
    public string BrowColourID;
    public string EyeColourID;

    public int AgeMorphValue;
    public int WeightMorphValue;

    public MannequinSaveData(MannequinDataItem data)
    {
        // Using the current mannequin data set make a new save point to write to file

        Name = data.ManneqinName;

        // Every feature and colour on the mannequin must be set, since a null one throws here
        // before anything is saved.
        FaceShapeID = data.FaceShape.FeatureID;

        BrowShapeID = data.BrowShape.FeatureID;

        EyeShapeID = data.EyeShape.FeatureID;

        NoseShapeID = data.NoseShape.FeatureID;

        MouthShapeID = data.MouthShape.FeatureID;

        SkinColourID = data.SkinColour.ColourID;

        HairColourID = data.HairColour.ColourID;

        BrowColourID = data.BrowColour.ColourID;

        // The eye colour is a texture item, but only its ColourID is stored. On load that ID is
        // resolved with FindTexture, not FindColour.
        EyeColourID = data.EyeColour.ColourID;

        AgeMorphValue = data.AgeMorphValue;
        WeightMorphValue = data.WeightMorphValue;
    }

    // Deserialised a save file to create this instance
    protected MannequinSaveData(SerializationInfo info, StreamingContext context)
    {
        // Each key must exist in the file, because GetString and GetInt32 throw when a name is
        // missing. That throw happens inside LoadData's try, which deletes the file and starts
        // over.
        Name = info.GetString("Name");
        FaceShapeID = info.GetString("FaceShapeID");
        BrowShapeID = info.GetString("BrowShapeID");
        EyeShapeID = info.GetString("EyeShapeID");
        NoseShapeID = info.GetString("NoseShapeID");
        MouthShapeID = info.GetString("MouthShapeID");

        SkinColourID = info.GetString("SkinColourID");
        HairColourID = info.GetString("HairColourID");
        BrowColourID = info.GetString("BrowColourID");
        EyeColourID = info.GetString("EyeColourID");

        AgeMorphValue = info.GetInt32("AgeMorphValue");
        WeightMorphValue = info.GetInt32("WeightMorphValue");
    }

    /// <summary>
    /// Key names here must match the ones read in the protected constructor exactly, one for one.
    /// </summary>
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("Name", Name);
        info.AddValue("FaceShapeID", FaceShapeID);
        info.AddValue("BrowShapeID", BrowShapeID);
        info.AddValue("EyeShapeID", EyeShapeID);
        info.AddValue("NoseShapeID", NoseShapeID);
        info.AddValue("MouthShapeID", MouthShapeID);

        info.AddValue("SkinColourID", SkinColourID);
        info.AddValue("HairColourID", HairColourID);
        info.AddValue("BrowColourID", BrowColourID);
        info.AddValue("EyeColourID", EyeColourID);

        info.AddValue("AgeMorphValue", AgeMorphValue);
        info.AddValue("WeightMorphValue", WeightMorphValue);
    }

    // Get from resources a new instance of the selected mannequin
    public MannequinDataItem ToMannequinData()
    {
        // The parameterless constructor fills in index 0 defaults, and every one of them is
        // overwritten below.
        MannequinDataItem data = new MannequinDataItem();
        data.ManneqinName = this.Name;

        FeatureData features = MonoSingletonPersistent<DataManager>.Instance.Features;

        // Facial features
        data.FaceShape = features.FaceShapes.FindFeature(FaceShapeID, true);
        data.BrowShape = features.BrowShapes.FindFeature(BrowShapeID, true);
        data.EyeShape = features.EyeShapes.FindFeature(EyeShapeID, true);
        data.NoseShape = features.NoseShapes.FindFeature(NoseShapeID, true);
        data.MouthShape = features.MouthShapes.FindFeature(MouthShapeID, true);


        // Makeup aesthetics (Colour Selections)
        data.SkinColour = features.SkinColour.FindColour(SkinColourID, true);
        data.HairColour = features.HairColour.FindColour(HairColourID, true);
        data.BrowColour = features.BrowColour.FindColour(BrowColourID, true);
        data.EyeColour = features.EyeColour.FindTexture(EyeColourID, true);


        // Morph values are copied as stored, with no range check.
        data.AgeMorphValue = AgeMorphValue;
        data.WeightMorphValue = WeightMorphValue;

        return data;
    }
}
