// Stand-in for the Unity engine: GameObject, a named node of the scene tree that holds components
// (its Transform first), is active or not, and finds components in itself, its children and parents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_prefab;                 // part of a prefab template: never active, in no scene
        internal Engine.SceneData m_scene;      // set on root objects only

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Engine.AttachComponent(this, new Transform());
            Engine.MoveToScene(this, Engine.ActiveScene);
        }

        // A blank object made by the engine itself (prefabs, clones, scene lists): not yet in a scene.
        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            m_prefab = prefab;
            Engine.AttachComponent(this, new Transform());
        }

        public Transform transform => (Transform)m_components[0];
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (!m_activeSelf || m_prefab || m_destroyed) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
        }

        // On an active object the new script gets Awake and OnEnable at once.
        public T AddComponent<T>() where T : Component
        {
            var c = (T)Engine.AddComponentNoAwake(this, typeof(T));
            if (c != null) Engine.AwakeObject(this);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => m_components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed);
        public T[] GetComponents<T>() => m_components.Where(c => c is T && !c.m_destroyed).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        // Itself and its children, active ones only unless includeInactive.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            foreach (GameObject go in Engine.Hierarchy(this))
                if (includeInactive || go.activeInHierarchy) found.AddRange(go.GetComponents<T>());
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy)
                {
                    T c = t.gameObject.GetComponent<T>();
                    if (c != null) return c;
                }
            return default(T);
        }

        public void SendMessageUpwards(string methodName, object value) => Engine.SendMessageUpwards(this, methodName, value);

        // Finds an active object by name, or by a path of names ("A/B"; a leading '/' means A is a root).
        public static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy || (rootOnly && go.transform.parent != null)) continue;
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
