// Stand-in for the Unity engine's physics types that src names: a ray hit on a collider. There is no physics
// engine here; a test builds the hit it needs.
namespace UnityEngine
{
    public class Collider : Component { }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation { get; set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public int triangleIndex { get; set; }
        public Collider collider { get; set; }
    }
}
