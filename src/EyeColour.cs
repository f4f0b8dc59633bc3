/*
 * Puts an eye texture on the eye material's _MainTex. The texture is either picked from _EyeTex by
 * an eye-type enum or passed in directly.
 */
using UnityEngine;

[System.Serializable]
public class EyeColour
{
	public Texture2D[] _EyeTex;

	public Material _EyeMat;


	//texture selection
	public enum _EyeTypes
	{
		LightBlue,
		Blue,
		DeepBlue,
		BlueGrey,
		LightGrey,
		Grey,
		GreyBlueGilded,
		GreyGilded,
		Green,
		GreenGilded,
		Amber,
		Hazel,
		LightBrown,
		Brown,
		DarkBrown,
		Black
	}

	private _EyeTypes _eyeColour;



	// Functions
	public void SetEyeColour(_EyeTypes eyeType)
	{
		_eyeColour = eyeType;

		// The enum value is the array index, so _EyeTex must be in enum order; Green is 8, so it
		// selects _EyeTex[8].
		int texIndex = (int)_eyeColour;

		_EyeMat.SetTexture("_MainTex", _EyeTex[texIndex]);
	}

	public void SetEyeColour(Texture2D texture)
	{
		_EyeMat.SetTexture("_MainTex", texture);
	}

}
