using UnityEngine;

/// <summary>
/// A product picture RenderManager gives out by object id instead of a render.
/// </summary>
[System.Serializable]
public class SpriteObject
{
    public string ObjectId;
    public Texture2D Sprite;
}
