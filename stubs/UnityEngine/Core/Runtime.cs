// Stand-in for the Unity engine: Time (a fixed step per frame), Random (a seeded generator with Unity's
// ranges), Debug (printed to the console: Log to stdout, "Warning: ..." and "Error: ..." to stderr) and
// Application (paths, version and quit, as the host sets them).
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.Step;
        public static float time => (float)Engine.Now;
    }

    // Seeded with 0 when the engine starts (and on EngineHost.Reset), so runs repeat.
    public static class Random
    {
        static System.Random s_rng = new System.Random(0);

        internal static void Seed(int seed) { s_rng = new System.Random(seed); }

        // Inclusive of both ends.
        static float Unit() => s_rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        // min inclusive, max exclusive (reversed ends give (max, min]).
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? s_rng.Next(min, max) : max + 1 + s_rng.Next(0, min - max);
        }

        public static float Range(float min, float max) => min + (max - min) * Unit();
    }

    public static class Debug
    {
        public static bool isDebugBuild => false;

        public static void Log(object message) => Console.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + Text(message));
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + Text(message));
        // The stack without the frames through which the engine called the script.
        public static void LogException(Exception e) => LogError(e.GetType().FullName + ": " + e.Message + "\n"
            + string.Join("\n", (e.StackTrace ?? "").Split('\n').Where(l => !l.Contains("System.Reflection.")
                && !l.Contains("at UnityEngine.Engine"))));

        static string Text(object message) => message?.ToString() ?? "Null";
    }

    public static class Application
    {
        internal static string s_dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        internal static string s_persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".local", "share", "game");

        public static string dataPath => s_dataPath;
        public static string streamingAssetsPath => s_dataPath + "/StreamingAssets";
        public static string persistentDataPath => s_persistentDataPath;
        public static string version => EngineHost.Version;
        public static bool isEditor => false;

        // Seen by the host (EngineHost.QuitRequested), which ends the run.
        public static void Quit() { Engine.QuitRequested = true; }
    }
}
