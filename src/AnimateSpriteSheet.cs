/*
 * Animates a material's texture by moving its offset and scale across a grid of frames in a sprite
 * sheet. PlayAnimation and Init copy a Step's frame rate, grid size, frame count, fade timing and
 * ramp list into fields, then call Reset to show the starting cell and stop running coroutines.
 * Only PlayAnimation sets _playing. While playing, Update (or UpdateTime with a caller-supplied
 * time) either steps frames from elapsed time or, in fade mode, starts the FadeIn coroutine. It
 * also starts RampFade when any ramp is enabled. FixedUpdate keeps the reveal value at zero
 * whenever fade mode is off.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class AnimateSpriteSheet : MonoBehaviour
{

    /// <summary>
    /// Use to Play a XY animation from a sprite sheet
    /// set rows and columns.
    /// </summary>
    [Header("Set start point var table or index")]
    public int RowFrameStart;
    /// <summary>
    /// Cell offsets in the grid: they are added to every computed row and column, so playback
    /// starts from this cell instead of the top-left one.
    /// </summary>
    public int ColumnFrameStart;

    [Header("Meterial Properties")]
    public string _AffectedTex;
    /// <summary>
    /// Material whose _AffectedTex offset and scale are rewritten each frame; Reset, _animate and
    /// ForceFadeReset all write to it, so it must be assigned before any of them runs.
    /// </summary>
    public Material _Mat;
    
    
    /// <summary>
    /// Current frame. In normal mode it is recomputed from elapsed time; in fade mode FadeIn
    /// increments it after each revealed frame.
    /// </summary>
    public int _index;
    /// <summary>
    /// Frame count, used as the modulus in _animate and as FadeIn's bound; a zero count from a Step
    /// makes the integer modulo throw.
    /// </summary>
    int _totalFrames = 1;
    float _speed;
    bool _loop;
 
    bool _playing;

    float _StartTime;
    float _ElapsedTime;

    int _columnSize;
    int _rowSize;

    /// <summary>
    /// Seconds FadeIn waits after a frame is fully revealed, and seconds between each 0.1 rise of
    /// the reveal value.
    /// </summary>
    float _IndexDelay = 1f;
    float _FadeSpeed = 0.1f;

    public bool _UseFade;
    bool _RunningFade;

    /// <summary>
    /// Parallel arrays: entry i holds one ramp from the Step's _FadeRamp list. They are reallocated
    /// on every PlayAnimation or Init.
    /// </summary>
    public bool[] _UseRamp;
    public Material[] _RampMat;
    public Texture2D[] _RampTx;
    public float[] _RampMax;
    public float[] _RampFade;
    public float[] _RampSpeed;
    public bool[] _RampUseTint;
    /// <summary>
    /// _RunRamp is set when at least one ramp is enabled; _RunningRamp stays true while RampFade is
    /// active, which stops Update from starting a second one.
    /// </summary>
    public bool _RunRamp;

    public bool _RunningRamp;

   


    void FixedUpdate()
    {
        // used to fix the shader bug after pausing a game.
        if (_UseFade == false)
        {
            ForceFadeReset();
        }
    }

    void Update()
    {
        if (_playing)
        {
            if (_UseFade == false)
            { 
                _animate(Time.deltaTime); 
            } // regular animation

            // == binds tighter than &, so this reads as fade mode on and no fade running; & on
            // bools gives the same result as &&.
            if (_UseFade & _RunningFade == false)
            {
                StartCoroutine(FadeIn()); // fade in animation
            }

            if (_RunRamp & _RunningRamp == false)
            {
                StartCoroutine(RampFade()); // Dynamic fade animation
            }
        }
        
    } 


    /// <summary>
    /// Turns fade mode off and zeroes the reveal value; clearing _RunningFade lets a later fade
    /// start again.
    /// </summary>
    void ForceFadeReset()
    {
        // Fix all animations
        StopCoroutine(FadeIn());
        _UseFade = false;
        _Mat.SetFloat("_RevealFade", 0f);
        _RunningFade = false;
      
    }


    /// <summary>
    /// Same as Init but also starts playback; _RunRamp is on only while the step has an enabled
    /// ramp.
    /// </summary>
    public void PlayAnimation(Step step, bool loop = false)
    {
        _loop = loop;
        _speed = step._FPS;
        _columnSize = step._ColumnLength;
        _rowSize = step._RowLength;
        _totalFrames = step._IndexLength;

        _UseFade = step._UseFade;
        _IndexDelay = step._IndexDelay;
        _FadeSpeed = step._FadeSpeed;

        _UseRamp = new bool[step._FadeRamp.Length];
        _RampMat = new Material[step._FadeRamp.Length];
        _RampTx = new Texture2D[step._FadeRamp.Length];
        _RampMax = new float[step._FadeRamp.Length];
        _RampFade = new float[step._FadeRamp.Length];
        _RampSpeed = new float[step._FadeRamp.Length];
        _RampUseTint = new bool[step._FadeRamp.Length];
        _RunRamp = false;
        // Any single enabled ramp turns ramp playback on; for example ramps flagged false and true
        // give _RunRamp true.
        if (step._FadeRamp.Length > 0)
        {
            for (int i = 0; i < _UseRamp.Length; i++)
            {
                _RampMat[i] = step._FadeRamp[i]._Mat;
                _RampTx[i] = step._FadeRamp[i]._RampTx;
                _RampMax[i] = step._FadeRamp[i]._Max;
                _UseRamp[i] = step._FadeRamp[i]._Use;
                if (_UseRamp[i])
                    _RunRamp = true;
                _RampSpeed[i] = step._FadeRamp[i]._Speed;
                _RampFade[i] = step._FadeRamp[i]._Fade;
            }
        }
        else _RunRamp = false;


        // Reset runs before _playing is set, so the first cell is shown and old coroutines are
        // stopped before ticking resumes.
        Reset();
        _playing = true; // restart
    }

    /// <summary>
    /// Applies the same Step setup as PlayAnimation but leaves _playing unchanged, so an animation
    /// already playing continues with the new settings.
    /// </summary>
    public void Init(Step step, bool loop = false)
    {
        _loop = loop;
        _speed = step._FPS;
        _columnSize = step._ColumnLength;
        _rowSize = step._RowLength;
        _totalFrames = step._IndexLength;

        _UseFade = step._UseFade;
        _IndexDelay = step._IndexDelay;
        _FadeSpeed = step._FadeSpeed;

        _UseRamp = new bool[step._FadeRamp.Length];
        _RampMat = new Material[step._FadeRamp.Length];
        _RampTx = new Texture2D[step._FadeRamp.Length];
        _RampMax = new float[step._FadeRamp.Length];
        _RampFade = new float[step._FadeRamp.Length];
        _RampSpeed = new float[step._FadeRamp.Length];
        _RampUseTint = new bool[step._FadeRamp.Length];
        _RunRamp = false;
        if (step._FadeRamp.Length > 0)
        {
            for (int i = 0; i < _UseRamp.Length; i++)
            {
                _RampMat[i] = step._FadeRamp[i]._Mat;
                _RampTx[i] = step._FadeRamp[i]._RampTx;
                _RampMax[i] = step._FadeRamp[i]._Max;
                _UseRamp[i] = step._FadeRamp[i]._Use;
                if (_UseRamp[i])
                    _RunRamp = true;
                _RampSpeed[i] = step._FadeRamp[i]._Speed;
                _RampFade[i] = step._FadeRamp[i]._Fade;
            }
        }
        else _RunRamp = false;

        Reset();
    }

    public void StopAnimation()
    {
        _playing = false;
        ForceFadeReset();
    }

    public void Reset()
    {
        // With 4 columns and 2 rows the cell size is (0.25, 0.5). The start cell (0, 0) gives
        // offset (0, 0.5), the top cell, because UV y grows upward. A zero column or row count
        // gives an infinite float size here.
        Vector2 uv_size = new Vector2((1f / _columnSize), (1f / _rowSize)); 
        Vector2 uv_offset = new Vector2((ColumnFrameStart * uv_size.x), 1.0f - uv_size.y - (RowFrameStart * uv_size.y));
        _Mat.SetTextureOffset(_AffectedTex, uv_offset);
        _Mat.SetTextureScale(_AffectedTex, uv_size); // size of each frame
        _Mat.SetFloat("_RevealFade", 0f);
        _RunningFade = false;
        _RunningRamp = false;
        // Stops the running fade and ramp coroutines, so a restart never runs two of either.
        StopAllCoroutines();
        _index = 0;
        _ElapsedTime = 0f;
    }

    /// <summary>
    /// Same as Update except the caller supplies the time step, so playback can be driven from
    /// outside the frame loop.
    /// </summary>
    public void UpdateTime(float time)
    {
        if (_playing)
        {
            if (_UseFade == false)
            {
                _animate(time);
            } // regular animation

            if (_UseFade & _RunningFade == false)
            {
                StartCoroutine(FadeIn()); // fade in animation
            }

            if (_RunRamp & _RunningRamp == false)
            {
                StartCoroutine(RampFade()); // Dynamic fade animation
            }
        }
    }

    void _animate(float time)
    {
        // At 10 fps and 0.05 s the elapsed count rises by 0.5 frames. The cast applies before %,
        // so elapsed 9.7 with 8 frames gives index 1.
        _ElapsedTime += time * _speed;
        _index = (int)_ElapsedTime % _totalFrames;
        // Frames run row by row: index 5 with 4 columns is column 1, row 1.
        int column = _index % _columnSize;
        int row = _index / _columnSize;

        Vector2 uv_size = new Vector2((1f / _columnSize), (1f / _rowSize));
        // Rows count down from the top: row 1 of 2 gives y offset 1 - 0.5 - 0.5 = 0.
        Vector2 uv_offset = new Vector2((column + ColumnFrameStart) * uv_size.x, 1.0f - uv_size.y - (row + RowFrameStart)  * uv_size.y);
        _Mat.SetTextureOffset(_AffectedTex, uv_offset);
        _Mat.SetTextureScale(_AffectedTex, uv_size); // size of each frame

        // Wraps once elapsed passes the last frame index; with 8 frames, 7.2 > 7 resets to 0. A
        // non-looping animation also stops here, which also turns fade mode off.
        if (_ElapsedTime > _totalFrames - 1)
        {
            if (_loop == false)
            {
                // stop animation
                StopAnimation();
            }
            _ElapsedTime = 0f;
        }
    }



    /// <summary>
    /// Each pass shows frame _index at half tiling, using a fixed offset table for indices 0 to 7
    /// (indices 4 to 7 use y offset 0); higher indices keep offset (0, 0). It raises the reveal
    /// value from 0, waits _IndexDelay, then advances. It ends when _index reaches _totalFrames,
    /// fade mode turns off or _RunningFade is cleared.
    /// </summary>
    public IEnumerator FadeIn()
    {
        _RunningFade = true;

        while (_index < _totalFrames && _UseFade && _RunningFade)
        {
            Vector2 uv_offset = new Vector2(0, 0);
            Vector2 uv_tiling = new Vector2(1.0f,1.0f);
            float fade = 0f;

            _Mat.SetFloat("_RevealFade", fade);

            uv_tiling = new Vector2(0.5f, 0.5f);

            if (_index == 0)
            {
                uv_offset = new Vector2(-0.1067f, 0.5f);
            }
            else if (_index == 1)
            {
                uv_offset = new Vector2( 0.1433f, 0.5f);
            }
            else if (_index == 2)
            {
                uv_offset = new Vector2( 0.3933f, 0.5f);
            }
            else if (_index == 3)
            {
                uv_offset = new Vector2( 0.6433f, 0.5f);
            }
            else if (_index == 4)
            {
                uv_offset = new Vector2(-0.1067f, 0);
            }
            else if (_index == 5)
            {
                uv_offset = new Vector2( 0.1433f, 0);
            }
            else if (_index == 6)
            {
                uv_offset = new Vector2( 0.3933f, 0);
            }
            else if (_index == 7)
            {
                uv_offset = new Vector2( 0.6433f, 0);
            }

            _Mat.SetTextureOffset(_AffectedTex, uv_offset);
            _Mat.SetTextureScale(_AffectedTex, uv_tiling); // size of each frame

            // The reveal rises by 0.1 every _FadeSpeed seconds, so a frame takes roughly ten steps
            // to reach 1.
            while (fade < 1f)
            {
                yield return new WaitForSeconds(_FadeSpeed);
                fade += 0.1f;
                _Mat.SetFloat("_RevealFade", fade);
                // If fade mode is switched off mid-reveal, the inner loop ends. The outer loop
                // then still waits _IndexDelay and increments _index before its condition fails.
                if (_UseFade == false)
                {
                    StopCoroutine(FadeIn());
                    break;
                }
            }

            yield return new WaitForSeconds(_IndexDelay);

            _index++;
        }
        StopCoroutine(FadeIn());
    }


    /// <summary>
    /// Raises each enabled ramp toward its maximum by its own speed, waiting a frame between ramps.
    /// It ends once the first enabled ramp in the array reaches its max, even if others haven't.
    /// </summary>
    public IEnumerator RampFade()
    {
        _RunningRamp = true;
        while (_RunningRamp)
        {
            // The first enabled ramp decides the flag. If it is below its max the loop breaks and
            // keeps running; otherwise the flag is cleared, and a later break does not set it
            // again.
            for (int i = 0; i < _UseRamp.Length; i++)
            {
                if (!_UseRamp[i]) continue;
                if (_RampFade[i] < _RampMax[i])
                {
                    break;
                }
                _RunningRamp = false;
            }

            // This pass still runs after the flag is cleared, so one final increment is applied. A
            // value can pass its max by up to one step.
            for (int i = 0; i < _UseRamp.Length; i++)
            {
                if (_UseRamp[i] && _RampFade[i] < _RampMax[i])
                {
                    _RampFade[i] += _RampSpeed[i] * Time.deltaTime;
                    _RampMat[i].SetFloat("_RevealRamp", _RampFade[i]);
                }
                // The yield runs for every entry, including disabled ones, so one pass over n
                // ramps takes n frames.
                yield return new WaitForEndOfFrame();
            }
        }
        StopCoroutine(RampFade());
    }

}
