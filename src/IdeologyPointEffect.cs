using UnityEngine;

/// <summary>
/// The ideology points effect shown over a town hall. It removes itself after m_delay seconds;
/// World keeps its world anchor a little longer.
/// </summary>
public class IdeologyPointEffect : MonoBehaviour
{
    public float m_delay = 2.0f;

    private void Start()
    {
        Destroy(gameObject, m_delay);
    }
}
