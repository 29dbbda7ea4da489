// Stand-in for the Unity engine: Input. Nothing is pressed unless the host presses it with
// HostSetKeys; there is no mouse movement, mouse button, axis or virtual button.
using System.Collections.Generic;

namespace UnityEngine
{
    // Unity's names and numbers, for the keys the game reads.
    public enum KeyCode
    {
        None = 0, Escape = 27, Space = 32, Alpha1 = 49, Alpha2 = 50,
        A = 97, C = 99, E = 101, F = 102, O = 111, P = 112, Q = 113, R = 114, T = 116, U = 117, X = 120,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286,
        LeftShift = 304, LeftControl = 306,
    }

    public static class Input
    {
        static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_HeldBefore = new HashSet<KeyCode>();

        // Called by the host before each frame in which keys change: the keys given are held from
        // the next frame on; a key is "down" in the frame where it is held and wasn't at the call before.
        // The host gives the keys for one frame, then an empty set before the next.
        public static void HostSetKeys(IEnumerable<KeyCode> keys)
        {
            s_HeldBefore = s_Held;
            s_Held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Held.Contains(key) && !s_HeldBefore.Contains(key);

        public static bool anyKeyDown
        {
            get
            {
                foreach (KeyCode key in s_Held)
                    if (!s_HeldBefore.Contains(key))
                        return true;
                return false;
            }
        }

        public static Vector3 mousePosition => new Vector3(0f, 0f, 0f);
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        public static float GetAxis(string axisName) => 0f;
        public static bool GetButtonDown(string buttonName) => false;
    }
}

namespace UnityEngine.Assertions
{
    // Imported by InterviewInfo; nothing of it is called.
    public static class Assert { }
}
