/*
 * Records each material's colour with alpha forced to 1 on enable, recolours every material with
 * an opaque copy of a given colour, and restores the recorded colours on reset or destroy.
 */
using UnityEngine;

public class ProductColouriser : MonoBehaviour
{
    public Material[] MatsToColour;

    Color[] _orginalColors;

    void OnEnable()
    {
        _orginalColors = new Color[MatsToColour.Length];
        for (int i = 0; i < _orginalColors.Length; i++)
        {
            _orginalColors[i] = _setAlpha(MatsToColour[i].color);
        }
    }

    void OnDestroy()
    {
        ResetColour();
    }

    public void Colourise(Color c)
    {
        // Color.clear is all zeros, so only that exact colour is ignored; (1,0,0,0) still becomes
        // opaque red.
        if(c != Color.clear)
        {
            Color newColour = c;
            newColour.a = 1f;

            for (int i = 0; i < MatsToColour.Length; i++)
            {
                MatsToColour[i].color = newColour;
            }
        }
        
    }

    public void ResetColour()
    {
        for (int i = 0; i < _orginalColors.Length; i++)
        {
            MatsToColour[i].color = _orginalColors[i];
        }
    }

    Color _setAlpha(Color c)
    {
        c.a = 1f;
        return c;
    }
}
