/*
 * Holds a table of hair tones and the current tone. The tone is picked either by a tonal-type
 * enum, which indexes _HairTones, or directly from a colour item.
 */
using UnityEngine;

[System.Serializable]
public class HairColor
{
	public Color[] _HairTones;

	public Color _HairTone;


	public enum _HairTonalTypes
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
	private _HairTonalTypes _hairColour;


	public void SetHairColour(_HairTonalTypes hairTonalType)
	{
		_hairColour = hairTonalType;

		// The enum value is the index: JetBlack (0) reads _HairTones[0] and White (24) reads
		// _HairTones[24]. All 25 types therefore need 25 entries.
		int hairIndex = (int)_hairColour;

		_HairTone = _HairTones[hairIndex];


	}


    /// <summary>
    /// This takes the colour directly and leaves _hairColour unchanged.
    /// </summary>
    public void SetHairColour(ColourDataItem colour)
    {

        _HairTone = colour.Colour;
    }

}
