/*
 * Builds the issue list UI from a State_Issues_List_Info. For each row it instantiates the item
 * prefab and parents it under this object. It then fills the item's icon, label, three party
 * stance icons, two candidate stance icons and two candidate scores. Each stance number goes
 * through Helpers.GetIssueSupport before it reaches SetIcon.
 */
using System.Collections.Generic;
using UnityEngine;

public class State_Issues_List_Panel : MonoBehaviour
{
    private List<State_Issues_List_Item_Info> ItemList;

    public GameObject StateIssueItemPrefab;

    /// <summary>
    /// Only appends new items and never removes earlier children, so each call adds another set of
    /// rows below any already shown.
    /// </summary>
    public void UpdatePanel(State_Issues_List_Info issueInfo)
    {
        foreach (State_Issues_List_Item_Info info in issueInfo.infoList)
        {
            GameObject issueItemObject = Instantiate(StateIssueItemPrefab);
            State_Issue_List_Item itemListItem = issueItemObject.GetComponent<State_Issue_List_Item>();
            // With worldPositionStays set to false, the prefab keeps its local layout values
            // relative to this panel instead of keeping its world position.
            issueItemObject.transform.SetParent(this.gameObject.transform, false);
            itemListItem.Icon.sprite = info.Icon;
            itemListItem.Label.text = info.Label;
            
            // The fixed indices need Party_Stance_Array to hold three values and the prefab to
            // have three Party_Stances slots. Otherwise an index exception stops the loop partway.
            itemListItem.Party_Stances[0].SetIcon(Helpers.GetIssueSupport(info.Party_Stance_Array[0]));
            itemListItem.Party_Stances[1].SetIcon(Helpers.GetIssueSupport(info.Party_Stance_Array[1]));
            itemListItem.Party_Stances[2].SetIcon(Helpers.GetIssueSupport(info.Party_Stance_Array[2]));

            itemListItem.Candidate_Stances[0].Icon.SetIcon(Helpers.GetIssueSupport(info.Candidate_Stance_Array[0]));
            itemListItem.Candidate_Stances[1].Icon.SetIcon(Helpers.GetIssueSupport(info.Candidate_Stance_Array[1]));

            // Scores are shown as plain integers, for example 42 becomes "42".
            itemListItem.Candidate_Stances[0].Score.text = info.Candidate_Score_Array[0].ToString();
            itemListItem.Candidate_Stances[1].Score.text = info.Candidate_Score_Array[1].ToString();
        }
    }
}
