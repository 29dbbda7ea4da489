/*
 * Deactivates its GameObject on Awake, so it stays hidden whenever the scene runs.
 */
using UnityEngine;

public class HideDuringPlayMode : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(false);
    }
}
