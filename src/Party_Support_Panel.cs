/*
 * Pairs a party icon with a score text, plus a serializable record of an icon index and a score
 * string.
 */
using UnityEngine;

public class Party_Support_Panel : MonoBehaviour
{
    public Party_Icon Icon;
    public UnityEngine.UI.Text Score;
}

[System.Serializable]
public class Party_Support_Info
{
    public int Icon;
    public string Score;
}
