/*
 * Pairs a stance icon with a score text, plus a serializable record of an icon index and a score
 * string.
 */
using UnityEngine;

public class Candidate_Stance_Panel : MonoBehaviour {

    public Stance_Icon Icon;
    public UnityEngine.UI.Text Score;

}

[System.Serializable]
public class Candidate_Stance_Info
{
    public int Icon;
    public string Score;
}
