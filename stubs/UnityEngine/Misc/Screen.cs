// Stand-in for the Unity engine: the screen (one display with a fixed list of modes) and the quality
// settings. Plain holders of what the game sets.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
    }

    public enum FullScreenMode { FullScreenWindow = 1, Windowed = 3 }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;

        // The display's modes, smallest first. A new array on each read, as in Unity.
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1024, height = 768 },
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1366, height = 768 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 },
        };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            if (width > 0 && height > 0)
            {
                Screen.width = width;
                Screen.height = height;
            }
            else
                Debug.LogWarning("Screen.SetResolution: invalid size " + width + " x " + height);
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        static int s_Level = 3;

        // A level outside the list is reported and ignored.
        public static void SetQualityLevel(int index)
        {
            if (index >= 0 && index < names.Length)
                s_Level = index;
            else
                Debug.LogWarning("QualitySettings.SetQualityLevel: invalid level " + index);
        }
    }
}
