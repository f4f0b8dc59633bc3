/*
 * Defines editor-created assets that list colours for hair, skin or brow, each with an ID, name,
 * colour, tone and image, and FindColour looks one up by ID with a linear scan.
 */
using UnityEngine;

[System.Serializable]
public class ColourDataItem
{

    public string ColourID;
    public string ColourName;

    public Color Colour;

    public SkinTone Tone;

    public Sprite ColourImage;

}

[CreateAssetMenu(fileName = "Data", menuName = "Data/Colour Group", order = 2)]
public class ColourGroup : ScriptableObject
{

    public ColourGroupTarget GroupTarget;
    public ColourDataItem[] Colours;
    public AudioClip FeatureAudio;

    public ColourDataItem FindColour(string id, bool safeReturn = false)
    {
        for (int i = 0; i < Colours.Length; i++)
        {
            if (Colours[i].ColourID == id)
            {
                return Colours[i];
            }
        }

        // With safeReturn, an unknown ID falls back to the first entry, which throws if Colours is
        // empty; without it the caller gets null.
        if(safeReturn)
        {
            return Colours[0];
        }

        return null;
    }

    public enum ColourGroupTarget
    {
        Hair,
        Skin,
        Brow
    }
}
