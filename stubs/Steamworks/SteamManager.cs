// Stand-in for the SteamManager script of the Steamworks.NET sample: one object, kept across scene loads, that starts
// the Steam API in Awake, pumps its callbacks each frame and shuts it down when destroyed.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static SteamManager s_instance;
    private bool m_bInitialized;

    /// <summary>Whether the Steam API started; false while no SteamManager is awake.</summary>
    public static bool Initialized
    {
        get { return s_instance != null && s_instance.m_bInitialized; }
    }

    private void Awake()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);
        m_bInitialized = SteamAPI.Init();
    }

    private void Update()
    {
        if (m_bInitialized)
        {
            SteamAPI.RunCallbacks();
        }
    }

    // Shut down on destroy (which comes after every OnApplicationQuit), so that MPAdapter's OnApplicationQuit can
    // still tell the other player it leaves.
    private void OnDestroy()
    {
        if (s_instance != this)
        {
            return;
        }
        s_instance = null;
        if (m_bInitialized)
        {
            SteamAPI.Shutdown();
        }
    }
}
