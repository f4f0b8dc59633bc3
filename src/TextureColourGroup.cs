/*
 * Editor-created asset listing colour textures by ID, which FindTexture looks up with a linear
 * scan.
 */
using UnityEngine;
[System.Serializable]
public class TextureColourDataItem
{

    public string ColourID;
    public string ColourName;

    public Texture2D ColourTexture;

}

[CreateAssetMenu(fileName = "Data", menuName = "Data/Texture Colour Group", order = 3)]
public class TextureColourGroup : ScriptableObject
{

    public TextureColourDataItem[] Textures;
    public AudioClip Audio;

    public TextureColourDataItem FindTexture(string id, bool safeReturn = false)
    {
        for (int i = 0; i < Textures.Length; i++)
        {
            if (Textures[i].ColourID == id)
            {
                return Textures[i];
            }
        }

        // With safeReturn, an unknown ID gives the first texture, which throws on an empty array;
        // otherwise the result is null.
        if(safeReturn)
        {
            return Textures[0];
        }

        return null;
    }
}
