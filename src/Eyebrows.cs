/*
 * Sets eyebrow colour and shape. Colour is set on the eyebrow material's _Color either from the
 * tone table reached through _MakeupHandler._HairColor, or from a passed colour item. Shape is
 * chosen by turning on the one child object whose name matches _EyebrowType.
 */
using UnityEngine;

[System.Serializable]
public class Eyebrows
{

	public MakeupHandler _MakeupHandler;


	public GameObject[] _Eyebrows;

	public Color _EyebrowTone;

	public Material _EyebrowMat;

	public enum _EyebrowColours
	{
		JetBlack,
		OffBlack,
		DarkestBrown,
		MediumDarkBrown,
		ChestnutBrown,
		LightChestnutBrown,
		DarkGoldenBrown,
		LightGoldenBrown,
		DarkHoneyBlonde,
		BleachedBlonde,
		LightAshBlonde,
		LightAshBrown,
		LightestBlonde,
		PaleGoldenBlonde,
		StrawberryBlonde,
		LightAuburn,
		DarkAuburn,
		DarkestGray,
		MediumGray,
		LightGray,
		WhiteBlonde,
		PlatinumBlonde,
		DarkRed,
		LightRed,
		White
	}

	//colour enum for tonal types
	//prevents non tone colours from being selected
	private _EyebrowColours _eyebrowColour;

	public void SetEyebrowColour(_EyebrowColours eyebrowColour)
	{
		_eyebrowColour = eyebrowColour;

		// The enum names and their order match HairColor._HairTonalTypes, so the value indexes the
		// same tone table; ChestnutBrown is 4, so it reads _HairTones[4].
		int hairIndex = (int)_eyebrowColour;

		_EyebrowMat.SetColor("_Color", _MakeupHandler._HairColor._HairTones[hairIndex]);
		// The chosen tone is kept in _EyebrowTone as well as on the material, so it can be read
		// back later.
		_EyebrowTone = _MakeupHandler._HairColor._HairTones[hairIndex];


	}

    public void SetEyebrowColour(ColourDataItem colour)
    {
        _EyebrowMat.SetColor("_Color", colour.Colour);

        _EyebrowTone = colour.Colour;
    }



	public enum _EyebrowTypes
	{
		Rounded,
		HardAngled,
		SoftAngled,
		SShaped,
		Flat
	}


	public _EyebrowTypes _EyebrowType;

	public void SetEyebrowShape()
	{
		foreach (GameObject shape in _Eyebrows)
		{
			// The match needs the exact enum name, such as "SShaped". Every other object is
			// hidden, so if no name matches, no eyebrow is shown.
			if (shape.name.Equals(_EyebrowType.ToString()))
			{
				shape.SetActive(true);
			}
			else
			{
				shape.SetActive(false);
			}
		}

	}

}
