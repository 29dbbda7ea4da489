// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object, with Unity's null
// rules (a destroyed object compares equal to null and is false), Destroy at the end of the frame,
// Instantiate as a deep copy of a GameObject hierarchy, and FindObjectOfType(s) over active objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Object
    {
        static int s_nextId;
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] int m_id = ++s_nextId;
        string m_name = "";

        public virtual string name { get => m_name; set => m_name = value; }

        public int GetInstanceID() => m_id;

        // Instantiate of an asset (Material, ...): a copy of its fields under a new identity.
        internal Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.m_id = ++s_nextId;
            copy.name = name + "(Clone)";
            return copy;
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => m_id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Destroyed at the end of the current frame (or of the frame t seconds on).
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj)) Engine.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            Engine.MoveToScene(go, Engine.DontDestroyScene);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, null, t => { t.position = position; t.rotation = rotation; });
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Engine.FindActive(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindActive(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => Engine.FindActive(type).ToArray();
    }
}
