// Stand-in for the Unity engine (UnityEngine.Object): names, destruction, cloning. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId;
        readonly int _id = ++_nextId;
        internal bool _destroyed;

        public string name { get; set; }

        public Object() { name = GetType().Name; }

        public int GetInstanceID() { return _id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && _destroyed); }
        public override int GetHashCode() { return _id; }

        public static implicit operator bool(Object exists) { return !ReferenceEquals(exists, null) && !exists._destroyed; }
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x._destroyed;
            bool yNull = ReferenceEquals(y, null) || y._destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }

        /// <summary>Destroyed at the end of the current frame, as in Unity.</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            if (t <= 0f) PlayerLoop.DestroyLater(obj);
            else PlayerLoop.DestroyAt(obj, Time.time + t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (obj) obj._destroyNow();
        }
        /// <summary>
        /// Empty: there are no scenes here, whereas Unity moves the target's root GameObject into a
        /// scene that is kept across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        internal virtual void _destroyNow() { _destroyed = true; }


        public static T Instantiate<T>(T original) where T : Object { return (T)_clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)_clone(original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = (T)_clone(original, null);
            var t = _transformOf(clone);
            if (t != null) { t.position = position; t.rotation = rotation; }
            return clone;
        }

        static Transform _transformOf(Object o)
        {
            if (o is GameObject g) return g.transform;
            if (o is Component c) return c.transform;
            return null;
        }

        static Object _clone(Object original, Transform parent)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var map0 = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                var copy = (Object)_cloneObject(original, map0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = source._cloneHierarchy(map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component) _remapFields(pair.Value, map);
            if (parent != null) clone.transform.SetParent(parent, false);
            clone._awakeTree();
            if (original is GameObject) return clone;
            return (Object)map[original];
        }

        internal static object _cloneObject(object o, Dictionary<object, object> map)
        {
            // MemberwiseClone copies every field, private and non-serialized ones included,
            // whereas Unity's Instantiate copies only serialized fields and leaves the rest at
            // their initial values.
            var copy = _memberwise.Invoke(o, null);
            map[o] = copy;
            return copy;
        }
        static readonly MethodInfo _memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Points the clone's references into the clone, and copies its arrays and lists.</summary>
        static void _remapFields(object target, Dictionary<object, object> map)
        {
            for (var type = target.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsPrimitive || f.IsInitOnly && f.FieldType.IsValueType) continue;
                    var value = f.GetValue(target);
                    if (value == null) continue;
                    var mapped = _remapValue(value, map, 0);
                    if (!ReferenceEquals(mapped, value)) f.SetValue(target, mapped);
                }
            }
        }

        static object _remapValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value is Object)
            {
                object m;
                return map.TryGetValue(value, out m) ? m : value;
            }
            if (depth > 3) return value;
            if (value is Array arr && !arr.GetType().GetElementType().IsPrimitive)
            {
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    var v = copy.GetValue(i);
                    if (v != null) copy.SetValue(_remapValue(v, map, depth + 1), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var v in list) copy.Add(v == null ? null : _remapValue(v, map, depth + 1));
                return copy;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false) && value.GetType().IsClass && !(value is string) && !(value is Delegate)
                && value.GetType().Assembly != typeof(object).Assembly)
            {
                var copy = _memberwise.Invoke(value, null);
                // Base classes' private fields too (a UnityEvent's listener list), so a clone shares none of them.
                for (var type = value.GetType(); type != typeof(object); type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(copy);
                        if (v != null && !f.FieldType.IsPrimitive) f.SetValue(copy, _remapValue(v, map, depth + 1));
                    }
                return copy;
            }
            return value;
        }
    }


    /// <summary>Stand-in: assets made in code or loaded from JSON.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            PlayerLoop.Send(so, "Awake");
            PlayerLoop.Send(so, "OnEnable");
            return so;
        }
    }
}
