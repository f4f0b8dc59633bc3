/*
 * Serializable entry pairing one audio ID with the clips stored under it.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioDataItem
{
    public string AudioID;
    public AudioClip[] Audio;
}
