// Stand-in for the Unity engine: the host side of the player (used by the start, stubs/UnityPlayer, and the
// tests): scene lists, paths, version, running frames, quitting and resetting the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Scene name -> its scene list text (format: Serialization.cs); null for a scene that doesn't exist.
        public static Func<string, string> SceneList;

        public static string Version = "1.0";

        public static void SetPaths(string dataPath, string persistentDataPath)
        {
            Application.s_dataPath = dataPath;
            Application.s_persistentDataPath = persistentDataPath;
        }

        // One frame: pending scene loads, Start, Update, coroutines, end-of-frame coroutines,
        // destroys, scene loads asked for during the frame; Time advances by a fixed 0.05 s.
        public static void Frame() => Engine.Frame();

        public static bool QuitRequested => Engine.QuitRequested;

        // OnApplicationQuit to every live script that has woken, then every object is destroyed.
        public static void Quit() => Engine.Quit();

        // Destroys every object and clears scenes, bundles, Time, the random seed and the quit flag.
        public static void Reset() => Engine.Clear();

        // Live objects, active or not (no prefabs): roots in scene order, each followed by its children depth first.
        public static IEnumerable<GameObject> AllObjects => Engine.LiveObjects();

        // The component type of that simple name, as scene and bundle lists name them; null when there is none.
        public static Type FindComponentType(string name) => Serialization.FindType(name, typeof(Component));
    }
}
