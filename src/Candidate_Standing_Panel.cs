/*
 * Writes each standing entry's party percent into the value text of the party panel at the same
 * index.
 */
using UnityEngine;
using System;



public class Candidate_Standing_Panel : MonoBehaviour
{
    public Party_Panel[] Party_Panels = new Party_Panel[3];

    public void UpdatePanel(Candidate_Standing_Info[] infoArray)
    {
        int arraySize = infoArray.Length;
        // Entries map to panels by position, so infoArray must not be longer than Party_Panels
        // (three by default).
        for (int i = 0; i < arraySize; i++)
        {
            Party_Panels[i].Value.text = infoArray[i].Party_Percent.ToString();
        }
    }
}

[System.Serializable]
public class Candidate_Standing_Info
{
    public int Party_Icon_Index;
    public int Party_Percent;
}
