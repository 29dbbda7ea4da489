/*
 * Holds an issue row's icon, label, and party and candidate stance widgets; Start and Update do
 * nothing.
 */
using UnityEngine;

public class State_Issue_List_Item : MonoBehaviour
{
    public UnityEngine.UI.Image Icon;
    public UnityEngine.UI.Text Label;
    public Stance_Icon[] Party_Stances;
    public Candidate_Stance_Panel[] Candidate_Stances;

    void Start()
    {
    }

    void Update()
    {
    }
}
