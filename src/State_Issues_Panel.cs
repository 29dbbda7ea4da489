/*
 * Fills the state issues screen with the title text and the issue list, which it passes to
 * State_Issues_List_Panel. It also sets the portraits of the left-party and right-party
 * candidates, read from the global World.
 */
using UnityEngine;
using UnityEngine.UI;

public class State_Issues_Panel : MonoBehaviour
{
    public Text Title;
    public State_Issues_List_Panel Issues_List_Panel;
    public Image m_CandidateIcon_Dem;
    public Image m_CandidateIcon_Rep;

    public void UpdatePanel(State_Issues_Info info)
    {
        Title.text = info.Title;
        Issues_List_Panel.UpdatePanel(info.Issues);

        // The Dem image comes from the PARTY_LEFT player and the Rep image from the PARTY_RIGHT
        // player. Each lookup must return a player with a candidate, or this line throws.
        m_CandidateIcon_Dem.sprite = World.g_World.GetPlayerFromParty(PartyCategories.PARTY_LEFT).GetCandidate().GetPortraitSprite();
        m_CandidateIcon_Rep.sprite = World.g_World.GetPlayerFromParty(PartyCategories.PARTY_RIGHT).GetCandidate().GetPortraitSprite();
    }
}
