/*
 * Gives each MonoBehaviour type T one shared instance, created on first access to Instance. Under
 * a lock, the getter reuses the cached instance, otherwise finds an existing T in the loaded
 * scenes, otherwise builds a new GameObject named after T and adds T to it; in every case the
 * object is kept across scene loads.
 */
using UnityEngine;


public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static bool m_ShuttingDown = false;
    private static object m_Lock = new object();
    /// <summary>
    /// Static fields of a generic class exist once per T, so each type has its own cache.
    /// </summary>
    private static T m_Instance = null;

    public static T Instance
    {
        get
        {
            lock( m_Lock )
            {
                if( m_Instance == null )
                {
                    //try to find one
                    m_Instance = (T)FindObjectOfType(typeof(T));
                    if (m_Instance != null)
                        DontDestroyOnLoad(m_Instance.gameObject);

                    if (m_Instance == null)
                    {
                        GameObject singleton = new GameObject();
                        m_Instance = singleton.AddComponent<T>();
                        singleton.name = typeof(T).ToString() + " (Singleton)";
                        DontDestroyOnLoad(singleton);
                    }
                }  
                    return m_Instance;
            }
        }
    }

    void OnApplicationQuit()
    {
        m_ShuttingDown = true;
    }


    void OnDestroy()
    {
    }

}
