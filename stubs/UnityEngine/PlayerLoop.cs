// Stand-in for the Unity engine's player loop: the scene's root objects, frames, Time, message calls.
// The player program and the tests drive it; time advances by a fixed step per frame, with no sleeping.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<GameObject> _roots = new List<GameObject>();
        static readonly List<Object> _toDestroy = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> _timedDestroy = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

        /// <summary>Exceptions thrown inside engine callbacks: Unity logs them and goes on; so does this.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; internal set; }

        internal sealed class Invocation
        {
            public readonly string Method;
            public float At;
            public readonly float Repeat;
            public Invocation(string method, float at, float repeat) { Method = method; At = at; Repeat = repeat; }
        }

        internal static void AddRoot(GameObject go) { if (!_roots.Contains(go)) _roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { _roots.Remove(go); }
        public static GameObject[] Roots() { return _roots.ToArray(); }

        internal static void DestroyLater(Object o) { if (!_toDestroy.Contains(o)) _toDestroy.Add(o); }
        internal static void DestroyAt(Object o, float time) { _timedDestroy.Add(new KeyValuePair<float, Object>(time, o)); }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Exceptions.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        static MethodInfo _find(Type type, string method)
        {
            string key = type.FullName + "::" + method;
            MethodInfo found;
            if (_methods.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            _methods[key] = found;
            return found;
        }

        /// <summary>Calls a message (Awake, Start, Update...) if the object has it; exceptions are logged.</summary>
        public static void Send(object target, string method)
        {
            var m = _find(target.GetType(), method);
            if (m == null) return;
            try
            {
                var result = m.Invoke(target, null);
                if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (Exception e) { Report(e); }
        }

        internal static object Call(object target, string method)
        {
            var m = _find(target.GetType(), method);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called."); return null; }
            return m.Invoke(target, null);
        }

        static void _collect(GameObject go, List<MonoBehaviour> into)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go._components) if (c is MonoBehaviour mb) into.Add(mb);
            foreach (var child in go.transform._children) _collect(child.gameObject, into);
        }

        static bool _live(MonoBehaviour b) { return !b._destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, Invokes, coroutines, LateUpdate, OnPostRender, end of frame.</summary>
        public static void Frame()
        {
            Time._advance();
            var all = new List<MonoBehaviour>();
            foreach (var root in _roots.ToArray()) _collect(root, all);
            foreach (var b in all) if (_live(b) && !b._started) { b._started = true; Send(b, "Start"); }
            // Called exactly once per frame here; Unity calls FixedUpdate zero or more times per
            // frame, on its own fixed timestep.
            foreach (var b in all) if (_live(b) && b._started) Send(b, "FixedUpdate");
            foreach (var b in all) if (_live(b) && b._started) Send(b, "Update");
            foreach (var b in all)
            {
                if (b._destroyed || !b.gameObject.activeInHierarchy) continue;
                foreach (var inv in b._invokes.ToArray())
                {
                    if (Time.time < inv.At) continue;
                    inv.At += Mathf.Max(inv.Repeat, 0.0001f);
                    try { Call(b, inv.Method); } catch (Exception e) { Report(e); }
                }
            }
            _resume(all, false);
            foreach (var root in _roots.ToArray())
                foreach (var animator in root.GetComponentsInChildren<Animator>())
                    if (animator.enabled) animator._update(Time.deltaTime);
            foreach (var b in all) if (_live(b) && b._started) Send(b, "LateUpdate");
            // Each enabled camera renders (nothing is drawn), then its object's components get OnPostRender.
            foreach (var b in all) if (_live(b) && b._started && _find(b.GetType(), "OnPostRender") != null && b.GetComponent<Camera>() is Camera cam && cam.enabled) Send(b, "OnPostRender");
            _resume(all, true);
            foreach (var pair in _timedDestroy.ToArray())
                if (Time.time >= pair.Key) { _timedDestroy.Remove(pair); DestroyLater(pair.Value); }
            // Pending destructions run last, after the end-of-frame coroutines; Unity destroys
            // objects after the Update loop and before rendering.
            foreach (var o in _toDestroy.ToArray()) if (o) o._destroyNow();
            _toDestroy.Clear();
        }

        static void _resume(List<MonoBehaviour> all, bool endOfFrame)
        {
            foreach (var b in all)
            {
                if (b._destroyed || !b.gameObject.activeInHierarchy) continue;
                foreach (var co in b._coroutines.ToArray())
                    if (!co.IsDone && (endOfFrame ? co._resumedEndFrame : co._resumedFrame) != Time.frameCount && co.Ready(endOfFrame)) co.Resume(endOfFrame);
            }
        }

        /// <summary>Runs frames until the given game time has passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 0.0001f && !QuitRequested) Frame();
        }

        /// <summary>Destroys the whole scene and starts time again (a new scene for each test).</summary>
        public static void Reset()
        {
            foreach (var root in _roots.ToArray()) root._destroyNow();
            _roots.Clear();
            _toDestroy.Clear();
            _timedDestroy.Clear();
            Exceptions.Clear();
            QuitRequested = false;
            Time._reset();
        }
    }

    public static class Time
    {
        /// <summary>The fixed step of one frame, in seconds of game time.</summary>
        public const float Step = 1f / 30f;
        public static float time { get; private set; }
        /// <summary>
        /// Fixed at Step times timeScale, so 1/30 s at scale 1 and 1/60 s at scale 0.5; Unity
        /// measures the real duration of the last frame.
        /// </summary>
        public static float deltaTime { get { return Step * timeScale; } }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void _advance()
        {
            frameCount++;
            time += deltaTime;
            // Advances by Step per frame, not by the wall clock as in Unity; like Unity it ignores
            // timeScale.
            realtimeSinceStartup += Step;
        }
        internal static void _reset() { time = 0f; realtimeSinceStartup = 0f; timeScale = 1f; }
    }
}
