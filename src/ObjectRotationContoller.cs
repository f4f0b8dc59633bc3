/*
 * Turns the object about its own up axis from the horizontal movement of a one-finger drag and
 * changes ZoomCam's field of view from the change in distance between two fingers, only while
 * EnableDrag has switched input on. Awake records the starting rotation. The first zoom records
 * the camera's starting field of view, so ResetPos can restore both.
 */
using UnityEngine;

/// <summary>
/// Turns the object it sits on by a one finger drag and zooms ZoomCam by a pinch,
/// while drag is enabled. ResetPos puts the rotation and zoom back to where they started.
/// </summary>
public class ObjectRotationContoller : MonoBehaviour
{
    public Camera ZoomCam;
    public float RotateSpeed = 0.4f;
    public float ZoomSpeed = 0.1f;
    public float MinFOV = 20.0f;
    public float MaxFOV = 60.0f;

    private bool _dragEnabled;
    private Quaternion _startRotation;
    private Camera _zoomedCam;
    private float _startFOV;

    void Awake()
    {
        _startRotation = transform.localRotation;
    }

    public void EnableDrag(bool enable)
    {
        _dragEnabled = enable;
    }

    public void ResetPos()
    {
        transform.localRotation = _startRotation;
        if (_zoomedCam != null)
        {
            _zoomedCam.fieldOfView = _startFOV;
            _zoomedCam = null;
        }
    }

    void Update()
    {
        if (!_dragEnabled) return;

        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            _rotate(Input.GetTouch(0).deltaPosition.x);
        }
        else if (Input.touchCount == 2)
        {
            Touch a = Input.GetTouch(0);
            Touch b = Input.GetTouch(1);
            // This rebuilds the two touches' distance one frame ago by undoing each touch's
            // movement; e.g. fingers now 300 px apart that were 280 px apart give before - now =
            // -20, so spreading the fingers lowers the field of view and zooms in.
            float before = ((a.position - a.deltaPosition) - (b.position - b.deltaPosition)).magnitude;
            float now = (a.position - b.position).magnitude;
            _zoom(before - now);
        }
    }

    private void _rotate(float deltaX)
    {
        // Rotate works in local space, so a drag 10 px to the right with RotateSpeed 0.4 turns the
        // object 4 degrees the other way about its own Y axis.
        transform.Rotate(0.0f, -deltaX * RotateSpeed, 0.0f);
    }

    private void _zoom(float delta)
    {
        if (ZoomCam == null) return;
        // If ZoomCam was swapped for another camera since the last zoom, the old camera is put
        // back first, so ResetPos only ever has one camera to restore.
        if (_zoomedCam != ZoomCam)
        {
            if (_zoomedCam != null) _zoomedCam.fieldOfView = _startFOV;
            _zoomedCam = ZoomCam;
            _startFOV = ZoomCam.fieldOfView;
        }
        // With MinFOV 20 and MaxFOV 60, a field of view of 21 and a delta of -20 give 21 - 2 = 19,
        // which is clamped to 20.
        ZoomCam.fieldOfView = Mathf.Clamp(ZoomCam.fieldOfView + delta * ZoomSpeed, MinFOV, MaxFOV);
    }
}
