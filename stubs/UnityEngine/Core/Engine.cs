// Stand-in for the Unity engine: the player loop. Holds the loaded scenes and their root objects, sends the
// life-cycle messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationQuit) to scripts by
// name through reflection, steps coroutines, runs the deferred destroys and scene loads, and copies objects
// for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal sealed class SceneData
        {
            public string name;
            public bool isLoaded = true;
            public readonly List<Transform> roots = new List<Transform>();
        }

        internal const float Step = 0.05f;                  // Time.deltaTime: a fixed step, so runs repeat
        internal static double Now;                         // Time.time of the current frame
        internal static int FrameIndex;                     // frames begun so far
        internal static readonly List<SceneData> Scenes = new List<SceneData>();
        internal static SceneData ActiveScene, DontDestroyScene;
        internal static readonly List<Action> PendingLoads = new List<Action>();
        internal static readonly List<AssetBundle> Bundles = new List<AssetBundle>();
        internal static bool QuitRequested;

        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> s_destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string), Func<MonoBehaviour, object>> s_messages = new Dictionary<(Type, string), Func<MonoBehaviour, object>>();
        static bool s_inFrame, s_inEndOfFrame;

        static Engine() { Clear(); }

        // ---- the frame ----

        internal static void Frame()
        {
            s_inFrame = true;
            Now = FrameIndex * (double)Step;
            FrameIndex++;
            RunPendingLoads();
            // Only Start and Update are sent each frame; unlike Unity's player loop there is no
            // FixedUpdate, LateUpdate or rendering step.
            foreach (MonoBehaviour mb in s_behaviours.ToList())
                if (Runs(mb) && !mb.m_started) { mb.m_started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in s_behaviours.ToList())
                if (Runs(mb) && mb.m_started) Call(mb, "Update");
            foreach (Coroutine co in s_coroutines.ToList())
                if (!co.m_done && !(co.m_wait is WaitForEndOfFrame) && Ready(co)) Resume(co);
            s_inEndOfFrame = true;
            foreach (Coroutine co in s_coroutines.ToList())
                if (!co.m_done && co.m_wait is WaitForEndOfFrame && FrameIndex >= co.m_waitFrame) Resume(co);
            s_inEndOfFrame = false;
            s_coroutines.RemoveAll(c => c.m_done);
            RunDestroys();
            RunPendingLoads();
            s_inFrame = false;
        }

        static void RunDestroys()
        {
            var due = s_destroys.Where(d => Now + 1e-6 >= d.Value).ToList();
            s_destroys.RemoveAll(d => Now + 1e-6 >= d.Value);
            foreach (var d in due) DestroyNow(d.Key);
        }

        static bool Runs(MonoBehaviour mb) => !mb.m_destroyed && mb.enabled && mb.m_gameObject.activeInHierarchy;

        // An object that a new scene's Awake destroys goes before that scene's first Start.
        static void RunPendingLoads()
        {
            while (PendingLoads.Count > 0)
            {
                Action load = PendingLoads[0];
                PendingLoads.RemoveAt(0);
                load();
                RunDestroys();
            }
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name, object arg, bool withArg)
        {
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && (m.GetParameters().Length == 0 || (withArg && m.GetParameters().Length == 1
                        && (arg == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))));
            return found;
        }

        // A script's exception is printed and the caller goes on; a returned enumerator runs as a coroutine.
        static bool Invoke(MonoBehaviour mb, Func<MonoBehaviour, object> call)
        {
            try
            {
                // Any message method that returns an IEnumerator is started as a coroutine here,
                // while Unity allows that only for Start and a few event messages and reports an
                // error for an Awake or Update coroutine.
                if (call(mb) is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        // Messages are found once per script type and bound to a delegate.
        internal static void Call(MonoBehaviour mb, string message)
        {
            if (!s_messages.TryGetValue((mb.GetType(), message), out Func<MonoBehaviour, object> call))
            {
                MethodInfo m = FindMethod(mb.GetType(), message, null, false);
                if (m != null)
                    call = (Func<MonoBehaviour, object>)typeof(Engine).GetMethod(nameof(Bind), BindingFlags.Static | BindingFlags.NonPublic)
                        .MakeGenericMethod(m.DeclaringType).Invoke(null, new object[] { m });
                s_messages[(mb.GetType(), message)] = call;
            }
            if (call != null) Invoke(mb, call);
        }

        static Func<MonoBehaviour, object> Bind<T>(MethodInfo m) where T : MonoBehaviour
        {
            if (m.ReturnType == typeof(void))
            {
                var action = (Action<T>)Delegate.CreateDelegate(typeof(Action<T>), m);
                return mb => { action((T)mb); return null; };
            }
            if (m.ReturnType == typeof(IEnumerator))
            {
                var func = (Func<T, IEnumerator>)Delegate.CreateDelegate(typeof(Func<T, IEnumerator>), m);
                return mb => func((T)mb);
            }
            return mb => m.Invoke(mb, null);
        }

        internal static void SendMessageUpwards(GameObject go, string name, object value)
        {
            bool received = false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in t.gameObject.GetComponents<MonoBehaviour>())
                {
                    MethodInfo m = FindMethod(mb.GetType(), name, value, true);
                    if (m != null) received = Invoke(mb, s => m.Invoke(s, m.GetParameters().Length == 0 ? null : new[] { value }));
                }
            }
            if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- activation ----

        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) return;
            if (!mb.m_awoken) { mb.m_awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.m_onEnableSent && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
            {
                mb.m_onEnableSent = true;
                Call(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_onEnableSent) return;
            mb.m_onEnableSent = false;
            Call(mb, "OnDisable");
        }

        internal static void AwakeObject(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) AwakeAndEnable(mb);
        }

        internal static void ActivationChanged(GameObject go, bool on)
        {
            foreach (GameObject o in Hierarchy(go))
                foreach (MonoBehaviour mb in o.GetComponents<MonoBehaviour>())
                {
                    if (on) { AwakeAndEnable(mb); continue; }
                    if (o.activeInHierarchy) continue;
                    StopCoroutines(mb);
                    Disable(mb);
                }
        }

        internal static void EnableChanged(MonoBehaviour mb)
        {
            if (mb.enabled) AwakeAndEnable(mb);
            else Disable(mb);
        }

        // ---- tree and scenes ----

        internal static List<GameObject> Hierarchy(GameObject go)
        {
            var list = new List<GameObject>();
            AddTree(go, list);
            return list;
        }

        static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.transform.m_children) AddTree(c.gameObject, list);
        }

        internal static List<GameObject> LiveObjects()
        {
            var all = new List<GameObject>();
            foreach (SceneData s in Scenes.Concat(new[] { DontDestroyScene }).Where(s => s != null).ToList())
                foreach (Transform root in s.roots.ToList()) all.AddRange(Hierarchy(root.gameObject));
            return all;
        }

        internal static IEnumerable<Object> FindActive(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_components.ToList())
                    if (type.IsInstanceOfType(c) && !c.m_destroyed) yield return c;
            }
        }

        static SceneData SceneOf(Transform t) => t.root.gameObject.m_scene;

        internal static List<Transform> Siblings(Transform t) => t.m_parent?.m_children ?? SceneOf(t)?.roots ?? new List<Transform>();

        internal static void MoveToScene(GameObject go, SceneData scene)
        {
            go.m_scene?.roots.Remove(go.transform);
            go.m_scene = scene;
            scene.roots.Add(go.transform);
        }

        internal static void Reparent(Transform t, Transform parent)
        {
            GameObject go = t.gameObject;
            bool was = go.activeInHierarchy;
            SceneData scene = SceneOf(t);
            if (t.m_parent != null) t.m_parent.m_children.Remove(t);
            else go.m_scene?.roots.Remove(t);
            go.m_scene = null;
            t.m_parent = parent;
            if (parent != null) parent.m_children.Add(t);
            else if (!go.m_prefab) MoveToScene(go, scene ?? ActiveScene);
            if (was != go.activeInHierarchy) ActivationChanged(go, !was);
        }

        // Objects built by the engine (clones, scene lists) stay out of the loop until they are placed.
        internal static void Unprefab(GameObject root)
        {
            foreach (GameObject o in Hierarchy(root))
            {
                o.m_prefab = false;
                s_behaviours.AddRange(o.GetComponents<MonoBehaviour>());
            }
        }

        // ---- components ----

        internal static void AttachComponent(GameObject go, Component c)
        {
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (c is MonoBehaviour mb && !go.m_prefab) s_behaviours.Add(mb);
        }

        internal static Component AddComponentNoAwake(GameObject go, Type type)
        {
            if (type == typeof(Transform) || (type == typeof(RectTransform) && go.transform is RectTransform)) return go.transform;
            if (type == typeof(RectTransform))
            {
                Transform old = go.transform;
                var rt = new RectTransform { m_gameObject = go, m_parent = old.m_parent, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
                rt.m_children.AddRange(old.m_children);
                foreach (Transform c in rt.m_children) c.m_parent = rt;
                List<Transform> siblings = old.m_parent?.m_children ?? go.m_scene?.roots;
                if (siblings != null) siblings[siblings.IndexOf(old)] = rt;
                go.m_components[0] = rt;
                old.m_destroyed = true;
                return rt;
            }
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + type.Name + "' is not a component type that can be added.");
                return null;
            }
            foreach (Attribute a in type.GetCustomAttributes(true).OfType<Attribute>().Where(a => a.GetType().Name.StartsWith("RequireComponent")))
                foreach (FieldInfo f in a.GetType().GetFields().Where(f => f.FieldType == typeof(Type)))
                    if (f.GetValue(a) is Type required && go.GetComponent(required) == null && !required.IsAbstract)
                        AddComponentNoAwake(go, required);
            var comp = (Component)Activator.CreateInstance(type, true);
            AttachComponent(go, comp);
            return comp;
        }

        // ---- destroying ----

        internal static void QueueDestroy(Object obj, float t) => s_destroys.Add(new KeyValuePair<Object, double>(obj, Now + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> objs = Hierarchy(go);
                var scripts = objs.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour mb in scripts) Disable(mb);
                foreach (MonoBehaviour mb in scripts)
                {
                    StopCoroutines(mb);
                    if (mb.m_awoken && !mb.m_destroyed) Call(mb, "OnDestroy");
                }
                if (go.m_destroyed) return;
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                else go.m_scene?.roots.Remove(go.transform);
                foreach (GameObject o in objs)
                {
                    o.m_destroyed = true;
                    foreach (Component c in o.m_components) c.m_destroyed = true;
                }
                s_behaviours.RemoveAll(mb => mb.m_destroyed);
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    Disable(mb);
                    StopCoroutines(mb);
                    if (mb.m_awoken) Call(mb, "OnDestroy");
                    s_behaviours.Remove(mb);
                }
                comp.m_gameObject.m_components.Remove(comp);
                comp.m_destroyed = true;
            }
            else obj.m_destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started: the game object '" + mb.name + "' is inactive.");
                return null;
            }
            var co = new Coroutine { m_owner = mb };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Resume(co);
            return co;
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in s_coroutines) if (co.m_owner == mb) co.m_done = true;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.m_wait)
            {
                case WaitForSeconds w: return FrameIndex > co.m_waitFrame && Now + 1e-6 >= co.m_resumeAt;
                case Coroutine c: return c.m_done;
                // Yielding anything else, an AsyncOperation included, resumes on the next frame,
                // whereas Unity waits on an AsyncOperation until it is done.
                default: return FrameIndex > co.m_waitFrame;
            }
        }

        // Runs a coroutine to its next yield; a yielded enumerator (WaitUntil too) runs nested at once.
        static void Resume(Coroutine co)
        {
            while (co.m_stack.Count > 0 && !co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                try
                {
                    if (!top.MoveNext()) { co.m_stack.Pop(); continue; }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
                if (y is Coroutine c && c.m_done) continue;
                co.m_wait = y;
                co.m_waitFrame = y is WaitForEndOfFrame && (s_inEndOfFrame || !s_inFrame) ? FrameIndex + 1 : FrameIndex;
                if (y is WaitForSeconds w) co.m_resumeAt = Now + w.m_seconds;
                return;
            }
            co.m_done = true;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, Action<Transform> place)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Component comp)
            {
                var goCopy = (GameObject)Clone(comp.gameObject, parent, place);
                return goCopy.m_components[comp.gameObject.m_components.IndexOf(comp)];
            }
            if (!(original is GameObject go)) return original.CloneAsset();
            GameObject copy = CopyTemplate(go);
            copy.name = go.name + "(Clone)";
            if (parent != null) Reparent(copy.transform, parent);
            else
            {
                MoveToScene(copy, ActiveScene);
                copy.transform.position = go.transform.position;
                copy.transform.rotation = go.transform.rotation;
            }
            place?.Invoke(copy.transform);
            Unprefab(copy);
            if (copy.activeInHierarchy) ActivationChanged(copy, true);
            return copy;
        }

        // A copy of the hierarchy, its serialized fields copied with references inside it remapped; kept out
        // of the loop (like a prefab) until it is placed.
        internal static GameObject CopyTemplate(GameObject go)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(go, map);
            foreach (var pair in map)
                if (pair.Key is Component) Serialization.CopyFields(pair.Key, pair.Value, map, 0);
            return copy;
        }

        static GameObject CopyTree(GameObject go, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(go.name, true) { m_activeSelf = go.m_activeSelf, tag = go.tag, layer = go.layer };
            map[go] = copy;
            if (go.transform is RectTransform) AddComponentNoAwake(copy, typeof(RectTransform));
            map[go.transform] = copy.transform;
            foreach (Component c in go.m_components.Skip(1).Where(c => !c.m_destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                AttachComponent(copy, n);
                map[c] = n;
            }
            foreach (Transform child in go.transform.m_children)
            {
                Transform ct = CopyTree(child.gameObject, map).transform;
                ct.m_parent = copy.transform;
                copy.transform.m_children.Add(ct);
            }
            return copy;
        }

        // ---- host ----

        internal static void Quit()
        {
            foreach (MonoBehaviour mb in s_behaviours.ToList())
                if (!mb.m_destroyed && mb.m_awoken) Call(mb, "OnApplicationQuit");
            DestroyAll();
        }

        internal static void DestroyAll()
        {
            foreach (GameObject go in LiveObjects().Where(o => o.transform.m_parent == null)) DestroyNow(go);
        }

        internal static void Clear()
        {
            DestroyAll();
            foreach (AssetBundle b in Bundles) b.m_destroyed = true;
            Bundles.Clear();
            Scenes.Clear();
            ActiveScene = new SceneData { name = "" };
            Scenes.Add(ActiveScene);
            DontDestroyScene = new SceneData { name = "DontDestroyOnLoad" };
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_destroys.Clear();
            PendingLoads.Clear();
            Now = 0;
            FrameIndex = 0;
            QuitRequested = false;
            Random.Seed(0);
        }
    }
}
