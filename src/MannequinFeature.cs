/*
 * Base class for one editable mannequin feature bound to a data field through a FieldInfo. Its
 * hooks are empty virtuals or return empty or null values, for subclasses to override. Index and
 * Count hold a selection cursor that the protected helpers step with wrap-around.
 */
using System;
using System.Reflection;
using UnityEngine;

public class MannequinFeature
{
    protected FieldInfo _propertyRef;

    public MannequinFeature(FieldInfo propertyRef)
    {
        _propertyRef = propertyRef;
        // Features start as non-sliders; only subclasses can change this.
        isSlider = false;
    }
    public int Index
    {
        get;
        protected set;
    }

    public int Count
    {
        get;
        protected set;
    }

    public bool isSlider
    {
        get;
        protected set;
    }

    public virtual void Init(MannequinDataItem mannequin)
    {

    }

    public virtual void Next()
    {

    }

    public virtual void Previous()
    {

    }

    public virtual void UpdateMannequin(MannequinDataItem data)
    {

    }

    public virtual void UpdateValue(int newValue)
    {

    }

    public virtual string GetGroupName()
    {
        return string.Empty;
    }

    public virtual string GetFeatureName()
    {
        return string.Empty;
    }

    public virtual Sprite GetOverlay()
    {
        return null;
    }

    public virtual ColourSwatch GetSwatch()
    {
        return null;
    }

    public virtual Texture2D GetTexture()
    {
        return null;
    }

    public virtual AudioClip GetCategoryAudio()
    {
        return null;
    }

    public virtual AudioClip GetCurrentFeatureAudio()
    {
        return null;
    }

    /// <summary>
    /// With Count 3, Index 2 steps forward to 0.
    /// </summary>
    protected void _nextIndex()
    {
        Index++;

        if (Index >= Count)
        {
            Index = 0;
        }
    }

    /// <summary>
    /// With Count 3, Index 0 steps back to 2.
    /// </summary>
    protected void _previousIndex()
    {
        Index--;

        if (Index < 0)
        {
            Index = Count - 1;
        }
    }

}

/// <summary>
/// Pairs a colour with the sprite shown for it; both are fixed once constructed.
/// </summary>
public class ColourSwatch
{
    public Color Colour
    {
        get;
        private set;
    }

    public Sprite Image
    {
        get;
        private set;
    }

    public ColourSwatch(Color c, Sprite s)
    {
        Colour = c;
        Image = s;
    }
}
