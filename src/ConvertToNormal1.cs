/*
 * Builds a normal map from one channel of a height texture and assigns it to material slot 2 of
 * TargetObj. Start converts once, and setting _CallFunction (for example from the Inspector)
 * reruns the conversion on the next Update. ConvertBump fills a new texture pixel by pixel from
 * height differences, then PassTextureToMaterial binds the result.
 */
using UnityEngine;

public class ConvertToNormal1 : MonoBehaviour {
    public GameObject   TargetObj;
    public Texture2D    _BumpSource;
    public Texture2D    _NormalTex;

    public bool         _rChannel= true;
    public bool         _gChannel = false;
    public bool         _bChannel = false;
    public bool         _aChannel = false;
    /// <summary>
    /// Update clears this after a run, so each time it is set triggers exactly one conversion.
    /// </summary>
    public bool         _CallFunction = false;

    /// <summary>
    /// Loop cursors; ConvertBump resets both to 0 before use, so these starting values are
    /// overwritten.
    /// </summary>
    private int         _pixelX = 256;
    private int         _pixelY = 256;
    private float       _xLeft;
    private float       _xRight;
    private float       _yUp;
    private float       _yDown;
    private float       _yDelta;
    private float       _xDelta;

    // Use this for initialization
    void Start()
    {
        ConvertBump(_BumpSource, _rChannel, _gChannel, _bChannel, _aChannel);
    }

    // Update is called once per frame
    void Update()
    {
        if(_CallFunction == true)
        {
            ConvertBump(_BumpSource, _rChannel, _gChannel, _bChannel, _aChannel);
            _CallFunction = false;
        }

    }

    public void ConvertBump(Texture2D bumpsource, bool rChannel, bool gChannel, bool bChannel, bool aChannel)
    {
        
        // Each call replaces _NormalTex with an ARGB32 texture of the source's size, without
        // mipmaps.
        _NormalTex = new Texture2D(bumpsource.width, bumpsource.height, TextureFormat.ARGB32, false);

        _pixelY = 0;
        while (_pixelY < _NormalTex.height)
        {
            _pixelX = 0;
            while (_pixelX < _NormalTex.width)
            {
                // bumpSource: The original input bump (height)texture
                // normalTex: the output normalmap

                if (rChannel)
                {   //Get neighbouring pixels with respect to colour channel
                    _xLeft  = bumpsource.GetPixel(_pixelX - 2, _pixelY).linear.r;
                    _xRight = bumpsource.GetPixel(_pixelX + 2, _pixelY).linear.r;
                    _yUp    = bumpsource.GetPixel(_pixelX, _pixelY - 2).linear.r;
                    _yDown  = bumpsource.GetPixel(_pixelX, _pixelY + 2).linear.r;
                }
                else if (gChannel)
                {
                    _xLeft  = bumpsource.GetPixel(_pixelX - 2, _pixelY).linear.g;
                    _xRight = bumpsource.GetPixel(_pixelX + 2, _pixelY).linear.g;
                    _yUp    = bumpsource.GetPixel(_pixelX, _pixelY - 2).linear.g;
                    _yDown  = bumpsource.GetPixel(_pixelX, _pixelY + 2).linear.g;
                }
                else if (bChannel)
                {
                    _xLeft  = bumpsource.GetPixel(_pixelX - 2, _pixelY).linear.b;
                    _xRight = bumpsource.GetPixel(_pixelX + 2, _pixelY).linear.b;
                    _yUp    = bumpsource.GetPixel(_pixelX, _pixelY - 2).linear.b;
                    _yDown  = bumpsource.GetPixel(_pixelX, _pixelY + 2).linear.b;
                }
                else if (aChannel)
                {
                    _xLeft  = bumpsource.GetPixel(_pixelX - 2, _pixelY).linear.a;
                    _xRight = bumpsource.GetPixel(_pixelX + 2, _pixelY).linear.a;
                    _yUp    = bumpsource.GetPixel(_pixelX, _pixelY - 2).linear.a;
                    _yDown  = bumpsource.GetPixel(_pixelX, _pixelY + 2).linear.a;
                }

                // Maps a height difference in -1..1 into 0..1: left 0.8 and right 0.2 give (0.6 +
                // 1) × 0.5 = 0.8, and a flat area gives 0.5.
                _xDelta = ((_xLeft - _xRight) + 1) * 0.5f;
                _yDelta = ((_yUp - _yDown) + 1) * 0.5f;
                // Blue is fixed at 1 and alpha repeats the X value.
                _NormalTex.SetPixel(_pixelX, _pixelY, new Color(_xDelta, _yDelta, 1, _xDelta));
                _pixelX++;
            }
            _pixelY++;
        }

        // Apply uploads the SetPixel changes; without it the GPU copy would not show the new
        // pixels.
        _NormalTex.Apply();
        PassTextureToMaterial();

    }

    public void PassTextureToMaterial()
    {
        // Setting it on the shared material affects every renderer that uses that material.
        TargetObj.GetComponent<Renderer>().sharedMaterials[2].SetTexture("_NormalMap", _NormalTex);
    }
}
