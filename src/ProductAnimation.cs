/*
 * Recolours two sets of materials and restores one of them. OnEnable records the dynamic
 * materials' colours and any _TintColor values. Colourise and ColouriseStatic set colour and tint,
 * raising alpha to the material's cutoff. ResetColour, also run on destroy, restores only the
 * dynamic set. Changes act on the materials themselves, so every renderer using them is affected.
 */
using System.Collections.Generic;
using UnityEngine;


public class ProductAnimation : MonoBehaviour
{
    public Camera AnimationCam;

	[Header("Static Objects to Colour")]
	public Material[] StaticMatsToColour;

	[Header("Dymanic Objexts to Colour")]
    public Material[] MatsToColour;

    Color[] _startingColours;
	Dictionary<Material,Color> _startingTints;

    void OnEnable()
    {
        _startingColours = new Color[MatsToColour.Length];
		// Keyed by material, so a material listed twice in MatsToColour makes Add throw.
		_startingTints = new Dictionary<Material, Color>();
        for (int i = 0; i < MatsToColour.Length; i++)
        {
           // With checkAlpha false the colour comes back unchanged, so the original alpha is
           // recorded.
           _startingColours[i] = _setAlpha(MatsToColour[i].color,MatsToColour[i],false);
			if(MatsToColour[i].HasProperty("_TintColor"))
			{
				_startingTints.Add(MatsToColour[i], MatsToColour[i].GetColor("_TintColor"));
			}
        }     
    }

    void OnDestroy()
    {
        ResetColour();
    }


	public void ColouriseStatic(Color c)
	{
		for (int i = 0; i < StaticMatsToColour.Length; i++)
		{
			Color actual = _setAlpha(c,StaticMatsToColour[i],true);
			StaticMatsToColour[i].color = actual;
			if(StaticMatsToColour[i].HasProperty("_TintColor"))
			{
				StaticMatsToColour[i].SetColor("_TintColor",actual);
			}
		}
	}

    public void Colourise(Color c)
    {
        for (int i = 0; i < MatsToColour.Length; i++)
        {
            Color actual = _setAlpha(c,MatsToColour[i],true);
			MatsToColour[i].color = actual;
			if(MatsToColour[i].HasProperty("_TintColor"))
			{
				MatsToColour[i].SetColor("_TintColor",actual);
			}
        }
    }

    public void ResetColour()
    {
        for (int i = 0; i < MatsToColour.Length; i++)
        {
            MatsToColour[i].color = _startingColours[i];
			if(_startingTints.ContainsKey(MatsToColour[i]))
			{
				MatsToColour[i].SetColor("_TintColor", _startingTints[MatsToColour[i]]);
			}
        }
    }

    Color _setAlpha(Color c, Material m, bool checkAlpha)
    {
        // E.g. cutoff 0.5 and alpha 0.2 become 0.5 when checkAlpha is true; alpha at or above the
        // cutoff is kept.
        if(m.HasProperty("_Cutoff") && c.a < m.GetFloat("_Cutoff")) 
        {
            if (checkAlpha)
            {
                c.a = m.GetFloat("_Cutoff");
            }
        }
        return c;
    }
}
