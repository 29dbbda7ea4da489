/*
 * Unity component holding one public UI Text reference for other code.
 */
using UnityEngine;
using UnityEngine.UI;

public class Party_Panel : MonoBehaviour
{
    /// <summary>
    /// Being public, Unity serializes this field and shows it in the Inspector.
    /// </summary>
    public Text Value;
}
