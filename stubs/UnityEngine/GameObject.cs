// Stand-in for the Unity engine: GameObject and its component list, activation and the message calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        Transform _transform;
        bool _activeSelf = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = new Transform();
            _attach(_transform);
            PlayerLoop.AddRoot(this);
            foreach (var t in components) AddComponent(t);
        }
        GameObject(bool bare) { }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        /// <summary>
        /// Any string is kept as the tag here, while Unity throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get { return !_destroyed && _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == _activeSelf) return;
            bool was = activeInHierarchy;
            if (!value) _setActiveTree(false, was);
            _activeSelf = value;
            if (value && activeInHierarchy) _setActiveTree(true, false);
        }

        /// <summary>Runs Awake/OnEnable on becoming active, OnDisable on becoming inactive, in the whole subtree.</summary>
        void _setActiveTree(bool on, bool was)
        {
            if (!on && !was) return;
            foreach (var c in _components.ToArray())
            {
                var b = c as Behaviour;
                if (on) { c._awakeOnce(); if (b != null && b.enabled && !b._enabledCalled) b._sendEnable(); }
                else if (b != null && b._enabledCalled) b._sendDisable();
            }
            foreach (var child in _transform._children.ToArray())
                if (child.gameObject._activeSelf) child.gameObject._setActiveTree(on, was);
        }

        internal void _awakeTree()
        {
            if (activeInHierarchy) _setActiveTree(true, false);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return _transform;
            if (type == typeof(RectTransform))
            {
                if (_transform is RectTransform) return _transform;
                var rect = new RectTransform();
                _transform._moveTo(rect);
                _components[_components.IndexOf(_transform)] = rect;
                rect.gameObject = this;
                _transform = rect;
                return rect;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            // Nothing here checks DisallowMultipleComponent, so a second component of such a type
            // is created and attached, where Unity refuses to add it.
            var c = (Component)Activator.CreateInstance(type, true);
            _attach(c);
            if (activeInHierarchy)
            {
                c._awakeOnce();
                var b = c as Behaviour;
                if (b != null && b.enabled && b.gameObject == this && !b._enabledCalled) b._sendEnable();
            }
            return c;
        }

        internal void _attach(Component c)
        {
            c.gameObject = this;
            // The name is copied once, when the component is attached, so renaming the GameObject
            // later leaves its components' names as they were; in Unity a component's name is
            // always its GameObject's name, read and written through it.
            c.name = name;
            _components.Add(c);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in _components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return _collect<T>(false, true).ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = _collect<T>(true, includeInactive);
            return all.Count > 0 ? all[0] : default(T);
        }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (var c in _collect<Component>(true, includeInactive)) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _collect<T>(true, includeInactive).ToArray(); }

        List<T> _collect<T>(bool children, bool includeInactive)
        {
            var list = new List<T>();
            _collectInto(list, children, includeInactive, true);
            return list;
        }
        void _collectInto<T>(List<T> list, bool children, bool includeInactive, bool top)
        {
            if (!top && !includeInactive && !activeInHierarchy) return;
            if (top && children && !includeInactive && !activeInHierarchy) return;
            foreach (var c in _components) if (c is T t) list.Add(t);
            if (children) foreach (var child in _transform._children) child.gameObject._collectInto(list, true, includeInactive, false);
        }


        internal override void _destroyNow()
        {
            if (_destroyed) return;
            if (activeInHierarchy) _setActiveTree(false, true);
            foreach (var child in _transform._children.ToArray()) child.gameObject._destroyNow();
            foreach (var c in _components.ToArray())
            {
                if (c._awoken) PlayerLoop.Send(c, "OnDestroy");
                c._destroyed = true;
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            _destroyed = true;
            if (_transform.parent != null) _transform.parent._children.Remove(_transform);
            PlayerLoop.RemoveRoot(this);
        }

        internal GameObject _cloneHierarchy(Dictionary<object, object> map)
        {
            var clone = new GameObject(true);
            map[this] = clone;
            clone.name = name;
            clone.layer = layer;
            clone.tag = tag;
            clone._activeSelf = _activeSelf;
            foreach (var c in _components)
            {
                var copy = (Component)_cloneObject(c, map);
                copy.gameObject = clone;
                copy._awoken = false;
                if (copy is Behaviour b) { b._enabledCalled = false; b._started = false; }
                if (copy is MonoBehaviour mb) mb._resetRuntime();
                clone._components.Add(copy);
                if (c is Transform) clone._transform = (Transform)copy;
            }
            clone._transform._resetHierarchy();
            foreach (var child in _transform._children)
            {
                var childClone = child.gameObject._cloneHierarchy(map);
                childClone._transform._parent = clone._transform;
                clone._transform._children.Add(childClone._transform);
            }
            if (_transform.parent == null || !map.ContainsKey(_transform.parent.gameObject)) PlayerLoop.AddRoot(clone);
            return clone;
        }
    }
}
