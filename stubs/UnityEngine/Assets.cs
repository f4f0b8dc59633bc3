// Stand-in for the Unity engine's assets: textures with a real pixel buffer, materials that keep their
// properties, meshes with blend shapes, sprites, clips and text. Placeholders are blank; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, BGRA32 = 14 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, ARGBFloat = 11, R8 = 16 }
    public enum TextureWrapMode { Repeat, Clamp, Mirror }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
        public TextureWrapMode wrapMode { get; set; }
        /// <summary>
        /// Gives the object's instance ID, not a graphics API texture handle as in Unity, since
        /// nothing is drawn here.
        /// </summary>
        public IntPtr GetNativeTexturePtr() { return new IntPtr(GetInstanceID()); }
    }

    public class Texture2D : Texture
    {
        Color[] _pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            base.width = width; base.height = height;
            _pixels = new Color[Math.Max(width * height, 0)];
        }

        /// <summary>Coordinates out of the texture are clamped or repeated by its wrap mode, as in Unity.</summary>
        int _index(int x, int y)
        {
            return _wrap(y, height) * width + _wrap(x, width);
        }
        int _wrap(int i, int size)
        {
            if (wrapMode == TextureWrapMode.Clamp) return Mathf.Clamp(i, 0, size - 1);
            int m = ((i % (2 * size)) + 2 * size) % (2 * size);
            if (wrapMode == TextureWrapMode.Mirror) return m < size ? m : 2 * size - 1 - m;
            return m % size;
        }
        public Color GetPixel(int x, int y) { return width * height == 0 ? Color.clear : _pixels[_index(x, y)]; }
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            _pixels[y * width + x] = color;
        }
        public Color[] GetPixels() { return (Color[])_pixels.Clone(); }
        public void SetPixels(Color[] colors)
        {
            // An array longer than width*height also throws here, unlike Unity, which accepts any
            // array at least that long.
            if (colors.Length != _pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, _pixels, colors.Length);
        }
        /// <summary>Reads the screen's rect into the texture at destX, destY: the screen is blank, as nothing is drawn.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.clear);
        }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            base.width = width; base.height = height;
        }
        bool _created;
        public bool Create() { _created = true; return true; }
        public bool IsCreated() { return _created; }
        public void Release() { _created = false; }
        public void DiscardContents() { }
        /// <summary>
        /// Makes a new texture on each call, unlike Unity, which reuses released temporaries from a
        /// pool.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer, format); }
        public static void ReleaseTemporary(RenderTexture temp) { temp.Release(); }
    }

    public sealed class Shader : Object
    {
        Shader(string name) { this.name = name; }
        static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
        /// <summary>
        /// Any name finds a shader here, made and cached on first use, unlike Unity, which gives
        /// null for a shader it does not have.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!_shaders.TryGetValue(name, out s)) _shaders[name] = s = new Shader(name);
            return s;
        }
    }

    /// <summary>Keeps every property set on it and gives it back.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> _props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : "Material"; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            foreach (var p in source._props) _props[p.Key] = p.Value;
        }

        T _get<T>(string n, T fallback) { object v; return _props.TryGetValue(n, out v) && v is T t ? t : fallback; }
        /// <summary>
        /// True only once the property has been set on this material, unlike Unity, which answers
        /// by whether the shader declares it.
        /// </summary>
        public bool HasProperty(string n) { return _props.ContainsKey(n); }
        public void SetFloat(string n, float v) { _props[n] = v; }
        public float GetFloat(string n) { return _get(n, 0f); }
        public void SetColor(string n, Color v) { _props[n] = v; }
        public Color GetColor(string n) { return _get(n, _props.ContainsKey(n) && _props[n] is Vector4 v ? (Color)v : new Color(0, 0, 0, 0)); }
        public void SetVector(string n, Vector4 v) { _props[n] = v; }
        public Vector4 GetVector(string n) { return _get(n, _props.ContainsKey(n) && _props[n] is Color c ? (Vector4)c : Vector4.zero); }
        public void SetTexture(string n, Texture v) { _props[n] = v; }
        public Texture GetTexture(string n) { return _get<Texture>(n, null); }
        public void SetTextureOffset(string n, Vector2 v) { _props[n + "_ST_Offset"] = v; }
        public void SetTextureScale(string n, Vector2 v) { _props[n + "_ST_Scale"] = v; }
        public Vector2 GetTextureOffset(string n) { return _get(n + "_ST_Offset", Vector2.zero); }
        public Vector2 GetTextureScale(string n) { return _get(n + "_ST_Scale", Vector2.one); }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
    }

    public class Mesh : Object
    {
        sealed class BlendShape { public string Name; }
        readonly List<BlendShape> _shapes = new List<BlendShape>();
        Vector3[] _vertices = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }

        public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
        public int vertexCount { get { return _vertices.Length; } }
        public int blendShapeCount { get { return _shapes.Count; } }
        public string GetBlendShapeName(int index) { return _shapes[index].Name; }
        public int GetBlendShapeIndex(string blendShapeName) { return _shapes.FindIndex(s => s.Name == blendShapeName); }
        /// <summary>
        /// Only the name is kept, and each call adds a new shape even for a name already present,
        /// unlike Unity, which adds the frame to that shape. So blendShapeCount can be higher here.
        /// </summary>
        public void AddBlendShapeFrame(string shapeName, float frameWeight, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
        {
            _shapes.Add(new BlendShape { Name = shapeName });
        }
        public void Clear() { _vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; triangles = new int[0]; }
        public void RecalculateNormals()
        {
            var n = new Vector3[_vertices.Length];
            var tri = triangles;
            for (int i = 0; i + 2 < tri.Length; i += 3)
            {
                if (tri[i] >= n.Length || tri[i + 1] >= n.Length || tri[i + 2] >= n.Length) continue;
                var face = Vector3.Cross(_vertices[tri[i + 1]] - _vertices[tri[i]], _vertices[tri[i + 2]] - _vertices[tri[i]]);
                n[tri[i]] += face; n[tri[i + 1]] += face; n[tri[i + 2]] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
        public void RecalculateBounds()
        {
            if (_vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            Vector3 min = _vertices[0], max = _vertices[0];
            foreach (var v in _vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            bounds = new Bounds((min + max) / 2f, max - min);
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public sealed class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // The texture, rect, pivot and pixels per unit are all dropped; Unity's sprite keeps
            // them.
            return new Sprite();
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; set; }
    }
}
