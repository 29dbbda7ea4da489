// Stand-in for the Unity engine: physics. Plain holders; there is no physics world, so a ray hits
// nothing.
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            float len = (float)System.Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            this.direction = len > 0f ? new Vector3(direction.x / len, direction.y / len, direction.z / len) : direction;
        }
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => new RaycastHit[0];
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
    }

    public static class LayerMask
    {
        // The layer table: Unity's built-in layers, then the project's own from 8 on.
        static readonly string[] s_Layers =
            { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "GameboardObject", "InvisibleGameboardObject" };

        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(s_Layers, layerName);
    }
}
