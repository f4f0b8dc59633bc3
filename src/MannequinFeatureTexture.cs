/*
 * Cycles through eye colour textures: Init selects the entry whose ColourID matches the
 * mannequin's eye colour, Next and Previous move the selection and hand the entry to
 * MannequinController, and UpdateMannequin writes it into a MannequinDataItem field by reflection.
 */
using System.Reflection;
using UnityEngine;

public class MannequinFeatureTexture : MannequinFeature
{
    public MannequinFeatureTexture(TextureColourGroup colourGrp, FieldInfo propertyRef) : base(propertyRef)
    {
        _textureGrp = colourGrp;
        Count = _textureGrp.Textures.Length;
    }

    private TextureColourGroup      _textureGrp;

    public override void Next()
    {
        base.Next();

        _nextIndex(); 
        MonoSingletonPersistent<MannequinController>.Instance.SetColourTexture(_textureGrp.Textures[Index]);
    }

    public override void Previous()
    {
        base.Previous();

        _previousIndex(); 
        MonoSingletonPersistent<MannequinController>.Instance.SetColourTexture(_textureGrp.Textures[Index]);
    }

    public override void Init(MannequinDataItem mannequin)
    {
        base.Init(mannequin);

        // The first match wins; with none, Index keeps its value.
        for(int i = 0; i < Count; i++)
        {
            if(_textureGrp.Textures[i].ColourID == mannequin.EyeColour.ColourID)
            {
                Index = i;
                break;
            }
        }
    }

    public override void UpdateMannequin(MannequinDataItem data)
    {
        _propertyRef.SetValue(data, _textureGrp.Textures[Index]);
    }

    public override string GetFeatureName()
    {
        return _textureGrp.Textures[Index].ColourName;
    }

    public override Texture2D GetTexture()
    {
        // Returns the texture of the current entry, for display.
        return _textureGrp.Textures[Index].ColourTexture;
    }

    public override AudioClip GetCategoryAudio()
    {
        return _textureGrp.Audio;
    }
}
