/*
 * Asset holding ID-to-colour pairs for eyebrows. GetColourByID returns the colour of the first
 * entry whose ID matches, or white when none does.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EyebrowColorData", menuName = "ZenroNex/Create EyebrowColorData", order = 2)]
public class EyebrowColorData : ScriptableObject
{
    public BrowColor[] Colours;

    public Color GetColourByID(string id)
    {
        for(int i = 0; i < Colours.Length; i++)
        {
            if(Colours[i].MatchingColourID == id)
            {
                return Colours[i].ColourValue;
            }
        }

        return Color.white;
    }

}

[System.Serializable]
public class BrowColor
{
    public string MatchingColourID;
    public Color ColourValue;
}
