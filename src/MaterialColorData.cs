/*
 * Asset holding five colours. SetChannelByIndex maps a zero-based index to the one-based field, so
 * index 2 sets Channel_3; indices outside 0–4 change nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MaterialColourData", menuName = "ZenroNex/Create MaterialColorData", order = 1)]
public class MaterialColorData : ScriptableObject {

	public Color    Channel_1;
	public Color    Channel_2;
	public Color    Channel_3;
	public Color    Channel_4;
	public Color    Channel_5;

	public void SetChannelByIndex(int index, Color value)
	{
		switch(index)
		{
		case 0:
			Channel_1 = value;
			break;
		case 1:
			Channel_2 = value;
			break;
		case 2:
			Channel_3 = value;
			break;
		case 3:
			Channel_4 = value;
			break;
		case 4:
			Channel_5 = value;
			break;
		}
	}
}
