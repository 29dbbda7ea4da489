// Stand-in for the Unity engine: renderers, cameras, lights and gizmos. Plain holders: nothing is
// drawn. Camera does the plain perspective math between world and screen (Screen.width/height).
using System;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        // One material slot, as a saved mesh renderer has; a prefab list may give more.
        [SerializeField] Material[] m_Materials = { new Material() };
        [NonSerialized] bool m_OwnMaterials;

        public bool enabled { get; set; } = true;

        // As in Unity, a renderer takes its own copies of its materials when first asked for them,
        // so changes through it stay on it.
        Material[] OwnMaterials()
        {
            if (!m_OwnMaterials)
            {
                m_OwnMaterials = true;
                m_Materials = m_Materials.Select(m => m == null ? null : Instantiate(m)).ToArray();
            }
            return m_Materials;
        }

        public Material material
        {
            get { return OwnMaterials().Length > 0 ? m_Materials[0] : null; }
            set
            {
                Material[] materials = (Material[])OwnMaterials().Clone();
                if (materials.Length == 0) materials = new Material[1];
                materials[0] = value;
                m_Materials = materials;
            }
        }

        // A copy of the array, as in Unity: changes to the array need the setter.
        public Material[] materials
        {
            get { return (Material[])OwnMaterials().Clone(); }
            set { m_OwnMaterials = true; m_Materials = (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer { }

    public class Light : Behaviour { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public RenderTexture targetTexture;

        // The first active, enabled camera tagged "MainCamera".
        public static Camera main =>
            FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera");

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float k = PixelsPerUnitAtDepthOne();
            return new Vector3(Screen.width / 2f + local.x / local.z * k, Screen.height / 2f + local.y / local.z * k, local.z);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = PixelsPerUnitAtDepthOne();
            Vector3 local = new Vector3((position.x - Screen.width / 2f) / k * position.z, (position.y - Screen.height / 2f) / k * position.z, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, new Vector3(far.x - near.x, far.y - near.y, far.z - near.z));
        }

        float PixelsPerUnitAtDepthOne() => (float)(Screen.height / 2f / Math.Tan(fieldOfView * Math.PI / 360.0));
    }

    // Editor drawing aids: nothing is drawn.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
