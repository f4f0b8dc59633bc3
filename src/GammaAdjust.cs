/*
 * Once a second, after a one-second delay, this samples the rendered frame and passes a brightness
 * value to materials. RefreshScreen only raises _Grab. The next OnPostRender copies the screen
 * into _GrabTex and calls GrabPixelColors, which averages five pixels in a cross around the centre
 * and sets a grey "_Gamma" colour on every output material.
 */
using UnityEngine;

public class GammaAdjust : MonoBehaviour 
{
    private Texture2D _GrabTex;
    public Material[] _OutputMaterials;
    private Color[] _ColourValues;
    
    /// <summary>
    /// Stays white until the first sample replaces it.
    /// </summary>
    public Color _AveragedColour = new Color(1.0f,1.0f,1.0f,1.0f);
    public float _ClampMin = 0.5f;
    
    /// <summary>
    /// Pixel offset from the centre for the four outer samples, which lie left, right, above and
    /// below it.
    /// </summary>
    public int _PixelDist = 25;

	private bool _Grab = true;

	private void Start()
	{
        // The first call comes after one second, then repeats every second, so a capture happens
        // at most once per second.
        InvokeRepeating("RefreshScreen",1,1);
        _GrabTex = new Texture2D(Screen.width,Screen.height);
	}

    private void Update() {}

    private void RefreshScreen()
    {
        _Grab = true;
    }

    private void OnPostRender()
    {
        if (_Grab)
        {
            // ReadPixels copies from the active render target, which is why this runs after the
            // camera has rendered.
            _GrabTex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            _GrabTex.Apply();
            GrabPixelColors();
            // Clearing the flag limits the capture to one per tick instead of one per frame.
            _Grab = false;
        }
    }
    
	private void GrabPixelColors()
	{
        if(_GrabTex != null) 
        {         
            _ColourValues = new Color[5];
            var tmpPossition = new Vector2(_GrabTex.width/2, _GrabTex.height/2);

            _ColourValues[0] = _GrabTex.GetPixel((int)tmpPossition.x, (int)tmpPossition.y).linear;
            _ColourValues[1] = _GrabTex.GetPixel((int)tmpPossition.x+_PixelDist, (int)tmpPossition.y).linear;
            _ColourValues[2] = _GrabTex.GetPixel((int)tmpPossition.x-_PixelDist, (int)tmpPossition.y).linear;
            _ColourValues[3] = _GrabTex.GetPixel((int)tmpPossition.x, (int)tmpPossition.y-_PixelDist).linear;
            _ColourValues[4] = _GrabTex.GetPixel((int)tmpPossition.x, (int)tmpPossition.y+_PixelDist).linear;

            _AveragedColour = new Color((_ColourValues[0].r+_ColourValues[1].r+_ColourValues[2].r+_ColourValues[3].r+_ColourValues[4].r)/5,
                                        (_ColourValues[0].g+_ColourValues[1].g+_ColourValues[2].g+_ColourValues[3].g+_ColourValues[4].g)/5,
                                        (_ColourValues[0].b+_ColourValues[1].b+_ColourValues[2].b+_ColourValues[3].b+_ColourValues[4].b)/5,
                                        (_ColourValues[0].a+_ColourValues[1].a+_ColourValues[2].a+_ColourValues[3].a+_ColourValues[4].a)/5);

            // The brightest averaged channel is clamped to [_ClampMin, 1]. For example, 0.3
            // becomes 0.5 with the default minimum, and 0.8 stays 0.8.
            var tmpClampedValue = Mathf.Clamp(Mathf.Max(_AveragedColour.r, _AveragedColour.g, _AveragedColour.b),_ClampMin,1.0f);
            _AveragedColour = new Color(tmpClampedValue, tmpClampedValue, tmpClampedValue, 1.0f);

			foreach(var tmpMat in _OutputMaterials)
				tmpMat.SetColor("_Gamma", _AveragedColour);
        }
	}
}
