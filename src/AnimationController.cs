/*
 * Moves a spawned object along a path of vertex points, resolved against a baked copy of a skinned
 * mesh, as a tutorial animation plays. SetAnimation bakes the mesh, builds the points and spawns
 * the moving object, plus an optional static object, under a shared container. RunAnimation resets
 * playback state and turns ticking on. Each tick waits out any pause, moves toward the current
 * target with leftover distance carried over, and advances the target index in once or mirror
 * mode. Mirror mode replays the path with the mesh's x scale flipped before calling the callback.
 * The MakeupHandler is kept in step with resets, stage steps and time changes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    public MakeupHandler Handler;
    /// <summary>
    /// The controller owns this mesh; each SetAnimation destroys the previous one before baking a
    /// new one.
    /// </summary>
    Mesh _bakedMesh;

    TutorialAnimationAsset _animation;
    SkinnedMeshRenderer _skinnedMeshRender;
    GameObject _toAnimate;

    /// <summary>
    /// _points is the path and _index the point currently moved toward. _offset, from advanced
    /// point data, is added to that target and cleared on every index change.
    /// </summary>
    VertexData[] _points;
    Vector3 _offset;
    int _index;
    /// <summary>
    /// _speed is distance per second along the path and _pauseTime is seconds left before moving
    /// resumes. _vertDistance is the segment length used to blend rotation; 0 turns the blend off.
    /// </summary>
    float _speed, _pauseTime, _vertDistance;
    /// <summary>
    /// _hasMirrored marks the flipped second pass, and _mirrorPause allows one pause at the end of
    /// the first pass.
    /// </summary>
    bool _animate, _hasMirrored;
    InverseData _inverseData;
    bool _mirrorPause, _noMirrorPause;
    float _deltaDistance;
    /// <summary>
    /// Called once by _onTick when a pause runs out, then cleared by the handler itself.
    /// </summary>
    System.Action _onPauseEnd;
    GameObject _container;

    /// <summary>
    /// _index must stay below _points.Length; _once and _mirror wrap or step back whenever it
    /// reaches the length.
    /// </summary>
    private Vector3 _targetPos => _points[_index].Point + _offset;

    private System.Action _callback;

    void Update()
    {
        if (_animate)
        {
            _onTick(Time.deltaTime);
        }
    }

    public void SetAnimation(TutorialAnimationAsset taa, SkinnedMeshRenderer smr, Color c, bool leftHanded = false)
    {
        if (_container == null)
        {
            _container = new GameObject("Animation Container");
            _container.transform.parent = smr.gameObject.transform;
            _container.transform.localPosition = Vector3.zero;
        }

        _animation = taa;
        _skinnedMeshRender = smr;
        // Captures the renderer's current local scale as the base scale that Clear later restores.
        _inverseData = new InverseData(leftHanded, taa.StartingRotation, _skinnedMeshRender.transform.localScale);

        if (MonoSingletonPersistent<CameraController>.Instance)
        {
            MonoSingletonPersistent<CameraController>.Instance.InverseCamera(true);
        }

        // The skinned mesh is baked so the path points follow its current pose; the last
        // animation's baked mesh is destroyed first.
        if (_bakedMesh != null) Destroy(_bakedMesh);
        _bakedMesh = new Mesh();
        _skinnedMeshRender.BakeMesh(_bakedMesh);

        // Points are resolved against _bakedMesh, so this must follow the bake.
        _buildPoints();

        if (taa.ObjectToAnimate != null)
        {
            _toAnimate = Instantiate(taa.ObjectToAnimate);
            _toAnimate.transform.parent = _container.transform;
            _toAnimate.transform.localScale = Vector3.one;
            // The object starts on the first path point, so the path needs at least one point
            // whenever an object to animate is set.
            _toAnimate.transform.localPosition = _points[0].Point;
            _toAnimate.transform.localRotation = _inverseData.RotationTarget;

            var pc = _toAnimate.GetComponentInChildren<ProductColouriser>();
            if (pc != null)
            {
                pc.Colourise(c);
            }
        }

        if (_animation.HasStaticObject)
        {
            var staticObject = Instantiate(taa.StaticObject.Object);
            staticObject.transform.parent = _container.transform;
            // The static object's vertex is resolved against sharedMesh, not the baked mesh used
            // for the path.
            taa.StaticObject.Vertex.BuildLocalPoint(_skinnedMeshRender.sharedMesh);
            staticObject.transform.localPosition = taa.StaticObject.Vertex.Point;
        }

        _speed = _animation.BaseSpeed;
        _pauseTime = _animation.DelayedStart;
        _noMirrorPause = _animation.NoMirrorPause;
        _index = 0;

        Handler.ResetAnimation();
    }

    /// <summary>
    /// Ticking is turned on only when an object to animate exists; otherwise this method never
    /// leads to the callback.
    /// </summary>
    public void RunAnimation(System.Action callback = null)
    {
        Handler.NextStep();
        _animate = false;
        _callback = callback;

        if (MonoSingletonPersistent<CameraController>.Instance)
        {
            MonoSingletonPersistent<CameraController>.Instance.InverseCamera(true);
        }

        if (_skinnedMeshRender != null)
        {
            // x is replaced by -1 for left-handed and 1 otherwise, keeping the base y and z.
            _skinnedMeshRender.transform.localScale = _inverseData.GetAnimationScale();
        }

        Handler.SetStageStep(_animation.StageID, _animation.StepID, true);

        if (_toAnimate != null)
        {
            _offset = Vector3.zero;
            _speed = _animation.BaseSpeed;
            _pauseTime = _animation.DelayedStart;
            _toAnimate.transform.localPosition = _points[0].Point;
            _toAnimate.transform.localRotation = _inverseData.ResetRotations();
            // Enables the one end-of-path pause that mirror mode takes before flipping.
            _mirrorPause = true;
            _hasMirrored = false;
            _animate = true;
        }
    }

    public void Clear()
    {
        if (_container != null)
        {
            // Children are collected first so the loop does not enumerate the transform while its
            // children are being destroyed.
            var children = new List<GameObject>();

            foreach (Transform child in _container.transform)
            {
                children.Add(child.gameObject);
            }

            children.ForEach(child => DestroyImmediate(child));
        }


        // _inverseData is set together with the renderer in SetAnimation, so this check also
        // guards it.
        if (_skinnedMeshRender != null)
        {
            _skinnedMeshRender.transform.localScale = _inverseData.GetBaseScale();
        }

        _animate = false;
        _mirrorPause = true;
        _onPauseEnd = null;
    }

    /// <summary>
    /// Snapshots state before stepping a fixed 0.1 s; PreviousFrame restores a snapshot and moves
    /// the handler back by the same 0.1 s.
    /// </summary>
    public AnimationFrameData NextFrame()
    {
        var frame = new AnimationFrameData(_index, _speed, _pauseTime, _toAnimate.transform.position, 
            _toAnimate.transform.rotation, _vertDistance, _inverseData.LastRotation);

        _onTick(0.1f);
        Handler.UpdateAnimation(0.1f);
        return frame;
    }

    public void PreviousFrame(AnimationFrameData frame)
    {
        _index = frame.Index;
        _speed = frame.Speed;
        _pauseTime = frame.PauseTime;
        _toAnimate.transform.position = frame.Position;
        _toAnimate.transform.rotation = frame.Rotation;
        _vertDistance = frame.VertMaxDistance;
        _inverseData.LastRotation = frame.LastRotation;

        Handler.UpdateAnimation(-0.1f);
    }

    private void _onTick(float time)
    {
        // Distance allowed this tick: speed 2 and 0.1 s give 0.2.
        _deltaDistance = time * _speed;

        // While paused nothing moves, and time beyond the pause's end is not carried into
        // movement.
        if (_pauseTime > 0)
        {
            _pauseTime -= time;
            if (_pauseTime <= 0 && _onPauseEnd != null)
            {
                _onPauseEnd();
            }

            return;
        }

        // Carry-over: with 0.2 allowed and 0.05 left, the object snaps to the target, the index
        // advances, and 0.15 is spent toward the next target. Only one carry-over happens per
        // tick.
        if (_deltaDistance > Vector3.Distance(_toAnimate.transform.localPosition, _targetPos))
        {
            _deltaDistance -= Vector3.Distance(_toAnimate.transform.localPosition, _targetPos);
            _toAnimate.transform.localPosition = Vector3.MoveTowards(_toAnimate.transform.localPosition, _targetPos, Vector3.Distance(_toAnimate.transform.localPosition, _targetPos));
            _updateIndex();
        }

        _toAnimate.transform.localPosition = Vector3.MoveTowards(_toAnimate.transform.localPosition, _targetPos, _deltaDistance);

        // Reaching the target exactly also advances the index.
        if (Vector3.Distance(_toAnimate.transform.localPosition, _targetPos) == 0)
        {
            _updateIndex();
        }

        if (_vertDistance != 0)
        {
            var dist = Vector3.Distance(_toAnimate.transform.localPosition, _targetPos);
            // Rotation blends as the object closes in: segment length 1 and 0.25 remaining give t
            // = 0.75.
            _toAnimate.transform.localRotation = Quaternion.Lerp(_inverseData.LastRotation, _inverseData.RotationTarget, 1f - (dist / _vertDistance));
        }
    }

    /// <summary>
    /// Applies the current point's extra data. It sets the offset, optionally jumps, adds pause and
    /// speed, records the segment length for rotation blending, adds the rotation change and may
    /// play an Animator state. An Animator is required whenever a state name is given.
    /// </summary>
    private void _runComplexAnimation()
    {
        var animationData = _points[_index].AnimationUpdates;

        _offset = animationData.OffsetChange;

        // After a jump the recorded segment length is 0, so rotation is not blended, and the next
        // tick finds distance 0 and advances.
        if (animationData.Jump)
        {
            _toAnimate.transform.localPosition = _targetPos;
        }

        _pauseTime += animationData.PauseTime;
        _speed += animationData.SpeedChange;
        _vertDistance = Vector3.Distance(_toAnimate.transform.localPosition, _targetPos);
        _inverseData.UpdateRotationTarget(animationData.RoationChange);

        if (!string.IsNullOrEmpty(animationData.AnimationChange))
        {
            _toAnimate.GetComponent<Animator>().Play(animationData.AnimationChange);
        }
    }

    private void _updateIndex()
    {
        switch (_animation.AnimType)
        {
            case AnimationType.Once:
                _once();
                break;
            case AnimationType.Mirror:
                _mirror();
                break;
            default:
                _once();
                break;
        }

        // Per-segment state is reset before the extra data is applied, because
        // _runComplexAnimation sets the offset and segment length anew.
        _vertDistance = 0;
        _inverseData.LastRotation = _toAnimate.transform.localRotation;
        _offset = Vector3.zero;

        // Skipped once playback has stopped, for example after _once reaches the end.
        if (_points[_index].HasAdvancedAnimation && _animate)
        {
            _runComplexAnimation();
        }
    }

    private void _once()
    {
        // Past the last point the index returns to 0, ticking stops and the callback runs.
        _index++;
        if (_index == _points.Length)
        {
            _index = 0;
            _animate = false;
            if (_callback != null) _callback();
        }
    }

    /// <summary>
    /// At the first end of the path the index steps back to the last point for a 1.5 s pause. At
    /// the next arrival the index returns to 0. If not yet mirrored, the mesh is flipped, points
    /// are rebuilt and the path restarts after a short or 1.5 s pause; otherwise playback stops and
    /// the callback runs. _mirrorPause is not set again, so the flipped pass ends without the extra
    /// pause.
    /// </summary>
    private void _mirror()
    {
        _index++;
        if (_index == _points.Length)
        {
            if (_mirrorPause)
            {
                _mirrorPause = false;
                _pauseTime = 1.5f;
                _index--;
                return;
            }

            _index = 0;
            _pauseTime = _noMirrorPause ? 0.01f : 1.5f;

            if (_hasMirrored)
            {
                _animate = false;
                if (_callback != null) _callback();
                _hasMirrored = false;
            }
            else
            {
                _skinnedMeshRender.transform.localScale = _inverseData.GetFlipped();
                _buildPoints();

                if (MonoSingletonPersistent<CameraController>.Instance)
                {
                    MonoSingletonPersistent<CameraController>.Instance.InverseCamera(false);
                }

                _speed = _animation.BaseSpeed;
                _toAnimate.transform.localPosition = _points[0].Point;
                _toAnimate.transform.localRotation = _inverseData.ResetRotations();
                Handler.ResetAnimation();
                Handler.SetStageStep(_animation.StageID, _animation.StepID, false);
                _hasMirrored = true;
                // When the pause after flipping runs out, _resetAnimation sets the handler's stage
                // step back with true.
                _onPauseEnd = _resetAnimation;
            }
        }
    }

    private void _resetAnimation()
    {
        _onPauseEnd = null;
        Handler.SetStageStep(_animation.StageID, _animation.StepID, true);
    }

    private void _buildPoints()
    {
        // The array is rebuilt from the asset's list and every point is resolved against the
        // current baked mesh.
        _points = _animation.Points.ToArray();
        for (int i = 0; i < _points.Length; i++)
        {
            _points[i].BuildLocalPoint(_bakedMesh);
        }
    }
}

/// <summary>
/// Snapshot of the state NextFrame changes, so PreviousFrame can restore it.
/// </summary>
public class AnimationFrameData
{
    public int Index;
    public float Speed, PauseTime, VertMaxDistance;
    public Vector3 Position;
    public Quaternion Rotation, LastRotation;

    public AnimationFrameData(int index, float speed, float pause, Vector3 pos, Quaternion rotation, float vertMaxDistance, Quaternion lastRotation)
    {
        Index = index;
        Speed = speed;
        PauseTime = pause;
        Position = pos;
        Rotation = rotation;
        VertMaxDistance = vertMaxDistance;
        LastRotation = lastRotation;
    }
}

/// <summary>
/// Keeps the base scale and rotation plus a rotation target that accumulates per-point changes.
/// Scale helpers replace x with ±1: base (2, 2, 2) left-handed gives (-1, 2, 2) for animation.
/// </summary>
class InverseData
{
    Vector3 _baseScale;
    Quaternion _rotationTarget, _baseRotation;
    public Quaternion LastRotation;

    public InverseData(bool leftHanded, Vector3 rotation, Vector3 scale)
    {
        LeftHanded = leftHanded;
        _baseRotation = Quaternion.Euler(rotation);
        _baseScale = scale;
        _rotationTarget = _baseRotation;
    }

    public bool LeftHanded { get; private set; }

    public Quaternion RotationTarget
    {
        get
        {
            return Quaternion.Euler(_rotationTarget.eulerAngles);
        }
    }

    public Vector3 GetAnimationScale()
    {
        var scale = _baseScale;
        scale.x = LeftHanded ? -1 : 1;
        return scale;
    }

    public Vector3 GetFlipped()
    {
        var scale = _baseScale;
        scale.x = LeftHanded ? 1 : -1;
        return scale;
    }

    public Vector3 GetBaseScale()
    {
        return _baseScale;
    }

    public void UpdateRotationTarget(Vector3 toAdd)
    {
        // Adds Euler degrees: (0, 90, 0) plus (0, 10, 0) gives (0, 100, 0).
        _rotationTarget = Quaternion.Euler(_rotationTarget.eulerAngles + toAdd);
    }

    /// <summary>
    /// Also syncs LastRotation, so the next rotation blend starts from the base rotation.
    /// </summary>
    public Quaternion ResetRotations()
    {
        _rotationTarget = _baseRotation;
        LastRotation = RotationTarget;
        return RotationTarget;
    }
}
