// Stand-in for the Unity engine's rendering components. A renderer is not rebuilt: cameras, blits and GL
// calls draw nothing; renderers keep their materials and meshes, skinned meshes their blend-shape weights.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] _materials = new Material[] { };
        bool _instanced;

        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { if (_materials.Length == 0) _materials = new Material[1]; _materials[0] = value; }
        }
        public Material[] sharedMaterials { get { return (Material[])_materials.Clone(); } set { _materials = (Material[])value.Clone(); _instanced = false; } }
        /// <summary>As in Unity, the first access gives this renderer its own copies of the materials.</summary>
        public Material material
        {
            get { _instance(); return sharedMaterial; }
            set { sharedMaterial = value; _instanced = true; }
        }
        void _instance()
        {
            if (_instanced) return;
            _instanced = true;
            for (int i = 0; i < _materials.Length; i++) if (_materials[i]) _materials[i] = new Material(_materials[i]) { name = _materials[i].name + " (Instance)" };
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> _weights = new Dictionary<int, float>();
        public Mesh sharedMesh { get; set; }
        public float GetBlendShapeWeight(int index) { float w; return _weights.TryGetValue(index, out w) ? w : 0f; }
        public void SetBlendShapeWeight(int index, float value) { _weights[index] = value; }
        public void BakeMesh(Mesh mesh) { if (sharedMesh) mesh.vertices = sharedMesh.vertices; }
    }

    public sealed class MeshFilter : Component
    {
        Mesh _mesh;
        /// <summary>Gives a mesh to edit: one is made when the filter has none.</summary>
        public Mesh mesh { get { if (_mesh == null) _mesh = new Mesh(); return _mesh; } set { _mesh = value; } }
    }


    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var root in PlayerLoop.Roots())
                    foreach (var cam in root.GetComponentsInChildren<Camera>())
                        if (cam.enabled && cam.tag == "MainCamera") return cam;
                return null;
            }
        }
        public float fieldOfView { get; set; } = 60f;
        public RenderTexture targetTexture { get; set; }
        /// <summary>The viewport rect, in normalised screen coordinates.</summary>
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }
}
