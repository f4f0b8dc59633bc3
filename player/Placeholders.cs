// The player's stand-in for Unity's scene loading: fills every serialized reference the scene leaves
// unassigned with a blank placeholder, as Unity would have deserialized one from the scene file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Fills in the missing serialized values of an object so that the code using it finds no nulls.
/// Unity object fields get an object that is found or newly made. Strings get "", arrays and Lists
/// get empty ones, and serializable classes get new instances that are then filled in turn. New
/// components and ScriptableObjects are filled recursively up to MaxDepth, with one visited set
/// shared across each top-level call to stop cycles. A component field is resolved first from
/// Singletons, then, for Shared types, from anything under PlayerLoop's roots, then from the owner
/// or its ancestors, and only after that from a new child object.
/// </summary>
public static class Placeholders
{
    /// <summary>
    /// Caps the recursion: from this depth on, new objects are still made but their own fields are
    /// left as they are, so nested serializable classes at this depth stay null.
    /// </summary>
    const int MaxDepth = 6;

    /// <summary>The scene's singletons: a field of one of these types gets the singleton, not a second one.</summary>
    public static readonly List<Component> Singletons = new List<Component>();

    static IEnumerable<FieldInfo> _serializedFields(Type type)
    {
        // Walks up the base types and stops before MonoBehaviour, ScriptableObject or object, so
        // Unity's own base fields are skipped. DeclaredOnly keeps any field from being listed
        // twice.
        for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Skips readonly fields, [NonSerialized] fields and auto-property backing fields,
                // whose names contain '<'.
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.Name.Contains("<")) continue;
                // A non-public field counts only when it is marked [SerializeField], as in Unity's
                // serialization.
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                yield return f;
            }
    }

    /// <summary>Component types the scene holds once: a field of one of these gets the one already there.</summary>
    public static readonly Type[] Shared = { typeof(MakeupHandler), typeof(ArLookHandler), typeof(AnimationController), typeof(RevealHandler) };

    /// <summary>
    /// Uses reference equality, so objects whose Equals is overridden are still told apart.
    /// </summary>
    static readonly HashSet<object> _filled = new HashSet<object>(ReferenceEqualityComparer.Instance);

    /// <summary>Fills the serialized fields of a component, asset or serializable object, and of the assets it holds.</summary>
    public static void Fill(object target, GameObject owner, int depth = 0)
    {
        // Depth zero starts a new pass with an empty visited set. Nested calls share the set.
        if (depth == 0) _filled.Clear();
        // An object already visited in this pass is skipped, which breaks reference cycles.
        if (!_filled.Add(target)) return;
        foreach (var f in _serializedFields(target.GetType()))
        {
            var value = f.GetValue(target);
            var filled = _fillValue(f.FieldType, value, f.Name, owner, depth);
            // Writes back only when a different object came out, so references that are already
            // set are left untouched.
            if (!ReferenceEquals(filled, value)) f.SetValue(target, filled);
        }
    }

    static object _fillValue(Type type, object value, string name, GameObject owner, int depth)
    {
        if (typeof(Object).IsAssignableFrom(type))
        {
            // The Unity bool conversion also treats destroyed objects as missing.
            if (!(value is Object o && o)) return _make(type, name, owner, depth);
            // Assets that already exist still get their own fields filled.
            if (value is ScriptableObject && depth < MaxDepth) Fill(value, owner, depth + 1);
            return value;
        }
        if (type == typeof(string)) return value ?? "";
        if (type.IsArray)
        {
            var element = type.GetElementType();
            // A null array becomes an empty one. Elements are named after the field plus index,
            // e.g. "Colours0".
            var arr = value as Array ?? Array.CreateInstance(element, 0);
            for (int i = 0; i < arr.Length; i++)
            {
                var v = arr.GetValue(i);
                var filled = _fillValue(element, v, name + i, owner, depth);
                if (!ReferenceEquals(v, filled)) arr.SetValue(filled, i);
            }
            return arr;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            return value ?? Activator.CreateInstance(type);
        if (_isSerializableClass(type) && depth < MaxDepth)
        {
            if (value == null) value = Activator.CreateInstance(type, true);
            Fill(value, owner, depth + 1);
        }
        return value;
    }

    static bool _isSerializableClass(Type type)
    {
        // Leaves out abstract types, core-library types and delegates, and requires a
        // parameterless constructor, even a private one.
        return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false)
            && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type)
            && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
    }

    /// <summary>A blank placeholder of the type: a child object with the component, a blank asset.</summary>
    static Object _make(Type type, string name, GameObject owner, int depth)
    {
        if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
        {
            if (type != typeof(GameObject))
            {
                // The first singleton the type accepts wins, so a base-type field takes the
                // earliest match in Singletons order.
                foreach (var s in Singletons) if (type.IsInstanceOfType(s)) return s;
                // Only an exact match with an entry of Shared triggers the scene-wide search.
                if (Array.IndexOf(Shared, type) >= 0)
                    foreach (var root in PlayerLoop.Roots())
                    {
                        var found = root.GetComponentInChildren(type, true);
                        if (found != null) return found;
                    }
                // Tries the owner first and then each parent up to the root.
                for (var t = owner.transform; t != null; t = t.parent)
                {
                    var up = t.gameObject.GetComponent(type);
                    if (up != null) return up;
                }
            }
            // The new child is named after the field and placed under the owner.
            var child = new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform)) return child.transform;
            var component = child.AddComponent(_concrete(type));
            // The child becomes the owner, so the component's own new objects nest beneath it.
            if (depth < MaxDepth) Fill(component, child, depth + 1);
            return component;
        }
        Object asset;
        if (type == typeof(Texture) || type == typeof(Texture2D)) asset = new Texture2D(2, 2);
        else if (type == typeof(RenderTexture)) asset = new RenderTexture(2, 2, 0);
        else if (type == typeof(Material)) asset = new Material(Shader.Find("Standard"));
        else if (type == typeof(Shader)) asset = Shader.Find(name);
        else if (type == typeof(Mesh)) asset = new Mesh();
        else if (type == typeof(Sprite)) asset = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
        else if (type == typeof(AudioClip)) asset = AudioClip.Create(name, 1f);
        else if (type == typeof(TextAsset)) asset = new TextAsset("");
        else if (type == typeof(AudioMixerGroup)) asset = new AudioMixerGroup { audioMixer = new AudioMixer() };
        else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
        {
            asset = ScriptableObject.CreateInstance(type);
            if (depth < MaxDepth) Fill(asset, owner, depth + 1);
        }
        else asset = (Object)Activator.CreateInstance(type, true);
        asset.name = name;
        return asset;
    }

    /// <summary>
    /// Maps base or abstract component types to ones that AddComponent can add. Any other type
    /// passes through unchanged.
    /// </summary>
    static Type _concrete(Type type)
    {
        if (type == typeof(Renderer)) return typeof(MeshRenderer);
        if (type == typeof(Graphic) || type == typeof(MaskableGraphic)) return typeof(Image);
        if (type == typeof(Collider)) return typeof(MeshCollider);
        if (type == typeof(Behaviour) || type == typeof(Component)) return typeof(MonoBehaviour);
        return type;
    }
}
