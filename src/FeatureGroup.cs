/*
 * Defines editor-created shape groups whose entries carry an ID, name, morph target and clamp,
 * eyebrow ID, outline sprite and audio. FindFeature looks an entry up by ID with a linear scan.
 */
using UnityEngine;

[System.Serializable]
public class FeatureDataItem
{

    public string FeatureID;
    public string FeatureName;
	public string MorphID;
	public int MorphClamp;
    public string EyebrowID;
    public Sprite AssetOutline;

	public AudioClip Audio;

}

[CreateAssetMenu(fileName = "Data", menuName = "Data/FeatureGroup", order = 1)]
public class FeatureGroup : ScriptableObject
{
    public string GroupName;
    public FeatureDataItem[] Features;
	public AudioClip FeatureAudio;

    public FeatureDataItem FindFeature(string id, bool safeReturn = false)
    {
        for (int i = 0; i < Features.Length; i++)
        {
            if (Features[i].FeatureID == id)
            {
                return Features[i];
            }
        }

        // With safeReturn, an unknown ID yields the first feature, which throws on an empty array;
        // without it the result is null.
        if(safeReturn)
        {
            return Features[0];
        }

        return null;
    }

}
