// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (coroutines, Invoke) and the attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool _awoken;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        internal void _awakeOnce()
        {
            if (_awoken) return;
            _awoken = true;
            PlayerLoop.Send(this, "Awake");
        }

        internal override void _destroyNow()
        {
            if (_destroyed) return;
            // Destroying a Transform destroys its whole GameObject here, unlike Unity, which
            // refuses and logs an error.
            if (this is Transform) { gameObject._destroyNow(); return; }
            if (this is Behaviour b && b._enabledCalled) b._sendDisable();
            if (_awoken) PlayerLoop.Send(this, "OnDestroy");
            if (this is MonoBehaviour mb) mb.StopAllCoroutines();
            _destroyed = true;
            gameObject._components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool _enabledCalled;
        internal bool _started;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject == null || !gameObject.activeInHierarchy) return;
                if (value) { _awakeOnce(); _sendEnable(); }
                else if (_enabledCalled) _sendDisable();
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }

        internal void _sendEnable() { _enabledCalled = true; PlayerLoop.Send(this, "OnEnable"); }
        internal void _sendDisable()
        {
            _enabledCalled = false;
            PlayerLoop.Send(this, "OnDisable");
            if (this is MonoBehaviour mb && !gameObject.activeInHierarchy) mb.StopAllCoroutines();
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> _coroutines = new List<Coroutine>();
        internal List<PlayerLoop.Invocation> _invokes = new List<PlayerLoop.Invocation>();

        internal void _resetRuntime()
        {
            _coroutines = new List<Coroutine>();
            _invokes = new List<PlayerLoop.Invocation>();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + gameObject.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            _coroutines.Add(co);
            co.Resume(false);
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in _coroutines.ToArray()) if (co.Root == routine) co.Stop();
        }
        /// <summary>As in Unity, stops only coroutines started by name: none is.</summary>
        public void StopCoroutine(string methodName) { }
        public void StopAllCoroutines()
        {
            foreach (var co in _coroutines.ToArray()) co.Stop();
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { _invokes.Add(new PlayerLoop.Invocation(methodName, Time.time + time, repeatRate)); }

        public static void print(object message) { Debug.Log(message); }

    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour _owner;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        object _waitingFor;
        internal readonly IEnumerator Root;
        public bool IsDone { get; private set; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            Root = routine;
            _stack.Push(routine);
        }

        internal void Stop()
        {
            IsDone = true;
            _owner._coroutines.Remove(this);
        }

        /// <summary>Whether what it yielded lets it go on now (endOfFrame: the end of frame pass).</summary>
        internal bool Ready(bool endOfFrame)
        {
            var w = _waitingFor;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds s) return Time.time >= s._until;
            if (w is WWW www) return www.isDone;
            if (w is Coroutine c) return c.IsDone;
            return true;
        }

        internal int _resumedFrame = -1, _resumedEndFrame = -1;

        internal void Resume(bool endOfFrame)
        {
            _resumedFrame = Time.frameCount;
            if (endOfFrame) _resumedEndFrame = Time.frameCount;
            while (!IsDone)
            {
                var top = _stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { PlayerLoop.Report(e); Stop(); return; }
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0) { Stop(); return; }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested) { _stack.Push(nested); continue; }
                if (current is WaitForSeconds s) s._until = Time.time + s._seconds;
                _waitingFor = current;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        internal float _until;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Editor attributes: nothing to do outside the Unity editor.
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
    /// <summary>Adds the required components when the component is added (as Unity does).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Holds one required type only; Unity's attribute also has constructors taking two or
        /// three types.
        /// </summary>
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
