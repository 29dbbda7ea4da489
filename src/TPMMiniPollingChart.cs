/*
 * Shows a three-row polling summary. The party with the larger share goes on top, independents in
 * the middle and the other party at the bottom, and the matching background image is turned on.
 * The GetPlayer methods read that background state back to report which party's player sits in the
 * top and bottom rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class TPMMiniPollingChart : MonoBehaviour 
{
    public Image m_BGImage_Rep;
    public Image m_BGImage_Dem;

    public Text m_TopValueText;
    public Text m_MiddleValueText;
    public Text m_BottomValueText;

	
    public void FillFromPollingData(PollingData pollsIn)
    {
        // In fPercents, index P2 is read as the rep value, P1 as dem and P3 as ind. Each is
        // truncated to an int.
        int repValue = (int)pollsIn.fPercents[(int)GeneralIndices.P2];
        int demValue = (int)pollsIn.fPercents[(int)GeneralIndices.P1];
        int indValue = (int)pollsIn.fPercents[(int)GeneralIndices.P3];

        // A tie falls to the else branch, putting dem on top. With rep 48, dem 45 and ind 7, the
        // rows show 48%, 7% and 45%, and the rep background is enabled.
        if (repValue > demValue)
        {
            m_TopValueText.text = (repValue) + "%";
            m_MiddleValueText.text = (indValue) + "%";
            m_BottomValueText.text = (demValue) + "%";

            m_BGImage_Rep.enabled = true;
            m_BGImage_Dem.enabled = false;
        }
        else
        {
            m_TopValueText.text = (demValue) + "%";
            m_MiddleValueText.text = (indValue) + "%";
            m_BottomValueText.text = (repValue) + "%";

            m_BGImage_Rep.enabled = false;
            m_BGImage_Dem.enabled = true;
        }
    }

    /// <summary>
    /// Valid only after FillFromPollingData, because it reads which background that call enabled.
    /// Before then, the result depends on the inspector's enabled state.
    /// </summary>
    public CPlayerInfo GetPlayer_Top()
    {
        if (m_BGImage_Rep.enabled)
            return World.g_World.GetPlayerFromParty(PartyCategories.PARTY_RIGHT);
        else
            return World.g_World.GetPlayerFromParty(PartyCategories.PARTY_LEFT);
    }

    public CPlayerInfo GetPlayer_Bottom()
    {
        if (m_BGImage_Rep.enabled)
            return World.g_World.GetPlayerFromParty(PartyCategories.PARTY_LEFT);
        else
            return World.g_World.GetPlayerFromParty(PartyCategories.PARTY_RIGHT);
    }
}
