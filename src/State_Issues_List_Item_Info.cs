/*
 * Holds one issue row: an icon, a label, three party stance values, and two candidate stances with
 * two scores.
 */
using UnityEngine;

public class State_Issues_List_Item_Info
{
    public Sprite Icon;
    public string Label;

    public int[] Party_Stance_Array = new int[3];
    public int[] Candidate_Stance_Array = new int[2];
    public int[] Candidate_Score_Array = new int[2];
}
