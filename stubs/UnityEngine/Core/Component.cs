// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (scripts, with life-cycle messages
// found by name and coroutines) and ScriptableObject.
using System;
using System.Collections;

namespace UnityEngine
{
    public partial class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.transform;
        public override string name { get => m_gameObject != null ? m_gameObject.name : base.name; set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; } }

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
        public void SendMessageUpwards(string methodName, object value) => m_gameObject.SendMessageUpwards(methodName, value);
    }

    public partial class Behaviour : Component
    {
        bool m_enabled = true;

        // Turning a script on or off on an active object sends OnEnable / OnDisable.
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && m_gameObject != null && m_gameObject.activeInHierarchy)
                    Engine.EnableChanged(mb);
            }
        }
    }

    public partial class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken, m_started, m_onEnableSent;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public partial class ScriptableObject : Object
    {
    }
}
