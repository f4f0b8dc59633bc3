/*
 * Runs a persistent camera rig: a face ("visage") camera and a set of mannequin cameras share the
 * screen vertically. SetState stops any running tween and starts a coroutine that moves both
 * cameras' viewport heights toward a split, visage-only or mannequin-only layout. It raises
 * StateChange at once, before the tween ends. The lower camera is the product camera when one is
 * set, or otherwise the mannequin camera chosen last. Switching cameras reuses the last target
 * height and points the background canvas at the new camera.
 */
using System;
using System.Collections;
using UnityEngine;

public class CameraController : MonoSingletonPersistent<CameraController>
{
    public enum CameraState
    {
        Split,
        VisageFull,
        MannequinFull
    }

    public Camera VisageCamera;
    public CamData[] MannequinCams;
    public Canvas Background;
    public CameraState State { get; private set; }

    public event Action<CameraState> StateChange;


    private float _speed = 0.5f;
    private float _mannequinCamHeight = 0.5f;
    private float _defaultScale = 1f;

    /// <summary>
    /// Gives the product camera while one is set and the chosen mannequin camera otherwise, so
    /// every method using it follows the live camera.
    /// </summary>
    private Camera _cam
    {
        get { return _productCam != null ? _productCam : _current.Cam; }
    }
    private Camera _productCam;
    private CamData _current;

    private IEnumerator _coroutine;

    /// <summary>
    /// MannequinCams must hold at least one entry, because the first one becomes the current
    /// camera.
    /// </summary>
    private void Awake()
    {
        _awake();

        for(int i = 0; i < MannequinCams.Length; i++)
        {
            MannequinCams[i].Init();
        }

        _current = MannequinCams[0];
    }

    public void SetState(CameraState state)
    {
        if(_coroutine != null)
        {
            StopCoroutine(_coroutine);
        }

        State = state;

        switch (State)
        {
            case CameraState.Split:
                _runSplit();
                break;
            case CameraState.VisageFull:
                _runVisage();
                break;
            case CameraState.MannequinFull:
                _runMannequin();
                break;
        }

        if(StateChange != null)
        {
            StateChange(State);
        }
    }

    public Camera GetCamera()
    {
        return _cam;
    }

    public void SetMannequinCamera(AnimationCamera cam)
    {
        // Only the entry whose PosistionRef matches cam is used; if none matches, nothing changes
        // and the previous camera stays active.
        for (int i = 0; i < MannequinCams.Length; i++)
        {
            if (MannequinCams[i].PosistionRef == cam)
            {
                DisableCamera();
                _productCam = null;

                _current = MannequinCams[i];

                InverseCamera(true);

                _cam.gameObject.SetActive(true);

                // Applies the height the last tween aimed at, so a camera switched in keeps the
                // current layout.
                _cam.rect = new Rect(_cam.rect.position, new Vector2(_cam.rect.width, _mannequinCamHeight));
                _enableCavas(true);
                break;
            }
        }
    }

    public void SetProductCamera(Camera cam)
    {
        // Hides the previous camera before _productCam is replaced, while _cam still points at it.
        DisableCamera();

        _productCam = cam;

        _cam.rect = new Rect(_cam.rect.position, new Vector2(_cam.rect.width, _mannequinCamHeight));
        _enableCavas(true);
    }

    public void DisableCamera()
    {
        if(_current != null)
        {
            _cam.gameObject.SetActive(false);
            _enableCavas(false);
        }   
    }

    public void InverseCamera(bool defaultScale = false)
    {
        Vector3 scale = gameObject.transform.localScale;
        // With defaultScale false the sign flips on each call (1 becomes -1, then 1 again); with
        // true it resets to the value SetHandedness stored.
        scale.x = defaultScale ? _defaultScale : scale.x * -1f;
        gameObject.transform.localScale = scale;
    }

    public void SetHandedness(bool left)
    {
        _defaultScale = left ? -1f : 1f;
        InverseCamera(true);
    }

    private void _enableCavas(bool enable)
    {
        Background.worldCamera = _cam;
        Background.planeDistance = 50f;
        Background.gameObject.SetActive(enable);
    }

    private void _runSplit()
    {
        _coroutine = _tween(.5f, .5f);
        StartCoroutine(_coroutine);
    }

    private void _runVisage()
    {
        _coroutine = _tween(0.0f, 1.0f);
        StartCoroutine(_coroutine);
    }

    private void _runMannequin()
    {
        _coroutine = _tween(1.0f, 0.0f);
        StartCoroutine(_coroutine);
    }

    private IEnumerator _tween(float quinH, float visageH)
    {
        float prog = 0.0f;
        // Start heights are read once, so the Lerp begins where the previous layout or an
        // interrupted tween left off.
        float quinBH = _cam.rect.height;
        float visageBH = VisageCamera.rect.height;
        _mannequinCamHeight = quinH;

        while(prog <= 1.0f)
        {
            // With _speed 0.5, progress reaches 1 after about half a second; at 60 fps each frame
            // adds about 0.033.
            prog += Time.deltaTime / _speed;

            // Mathf.Lerp clamps prog to 1, so the last step, where prog overshoots, lands exactly
            // on the target; _cam is read each frame, so a camera switched in mid-tween is
            // animated from then on.
            _cam.rect = new Rect(_cam.rect.position, new Vector2(_cam.rect.width, Mathf.Lerp(quinBH, quinH, prog)));
            VisageCamera.rect = new Rect(VisageCamera.rect.position, new Vector2(VisageCamera.rect.width, Mathf.Lerp(visageBH, visageH, prog)));

            yield return new WaitForEndOfFrame();
        }
    }
}

/// <summary>
/// Pairs a mannequin camera with the AnimationCamera that SetMannequinCamera looks it up by; Init,
/// called from CameraController.Awake, records its starting field of view.
/// </summary>
[Serializable]
public class CamData
{
    public AnimationCamera PosistionRef;
    public Camera Cam;
    public float DefaultFOV
    {
        get;
        private set;
    }

    public void Init()
    {
        DefaultFOV = Cam.fieldOfView;
    }
}
