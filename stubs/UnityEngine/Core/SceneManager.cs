// Stand-in for the Unity engine: UnityEngine.SceneManagement. Scenes are built from the scene lists that the
// host registers (EngineHost.SceneList); a load or unload takes effect at the end of the current frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Engine.SceneData m_data;

        public bool isLoaded => m_data != null && m_data.isLoaded;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);

        // A single load destroys every object not kept by DontDestroyOnLoad, then builds the new scene.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            string list = EngineHost.SceneList?.Invoke(sceneName);
            if (list == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not in the host's scene lists.");
                return null;
            }
            var op = new AsyncOperation();
            Engine.PendingLoads.Add(() =>
            {
                var old = mode == LoadSceneMode.Single ? Engine.Scenes.ToList() : new List<Engine.SceneData>();
                var scene = new Engine.SceneData { name = sceneName };
                Engine.Scenes.Add(scene);
                if (mode == LoadSceneMode.Single || !Engine.ActiveScene.isLoaded) Engine.ActiveScene = scene;
                foreach (Engine.SceneData s in old) Unload(s);
                Serialization.BuildScene(scene, list);
            });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Engine.SceneData scene = GetSceneByName(sceneName).m_data;
            if (scene == null)
            {
                Debug.LogError("Scene '" + sceneName + "' can't be unloaded: it is not loaded.");
                return null;
            }
            var op = new AsyncOperation();
            Engine.PendingLoads.Add(() => Unload(scene));
            return op;
        }

        public static Scene GetSceneByName(string name) => new Scene { m_data = Engine.Scenes.LastOrDefault(s => s.name == name && s.isLoaded) };

        static void Unload(Engine.SceneData scene)
        {
            if (!scene.isLoaded) return;
            foreach (Transform root in scene.roots.ToList()) Engine.DestroyNow(root.gameObject);
            scene.isLoaded = false;
            Engine.Scenes.Remove(scene);
            if (Engine.ActiveScene == scene)
            {
                if (Engine.Scenes.Count == 0) Engine.Scenes.Add(new Engine.SceneData { name = "" });
                Engine.ActiveScene = Engine.Scenes[0];
            }
        }
    }
}
