/*
 * Fills the state details view from a State_Details_Stats_Info record. It sets the state name and
 * its shadow copy, the voter, wealth and electoral figures, the party standing panel and two
 * candidate panels. It also shows a left or right winner arrow and a hover popup explaining the
 * winning player's lead. The arrow container is hidden when the state's gap is small.
 */
using UnityEngine;

public class State_Details_Stats_Panel : MonoBehaviour
{
    public UnityEngine.UI.Text StateName;
    public UnityEngine.UI.Text StateNameShadow;
    public State_Details_Candidate_Panel Candidate_Panel_1;
    public State_Details_Candidate_Panel Candidate_Panel_2;
    public Candidate_Standing_Panel Candidate_Standing;


    public UnityEngine.UI.Text Voter_Label;
    public UnityEngine.UI.Text Voter_Value;

    public UnityEngine.UI.Text Wealth_Label;
    public UnityEngine.UI.Text Wealth_Value;

    public UnityEngine.UI.Text Electoral_Votes_Label;
    public UnityEngine.UI.Text Electoral_Votes_Value;

    public UnityEngine.UI.Image WinnerControls_Container;
    public UnityEngine.UI.Image WinnerArrow_Left;
    public UnityEngine.UI.Image WinnerArrow_Right;

    public UnityEngine.UI.Button WhyWinning_Button;
    public WhyWinningPopup WhyIsCandidateWinningPopup;

    public void Awake()
    {
        // Starts hidden; only the Why button's hover handlers show it.
        WhyIsCandidateWinningPopup.gameObject.SetActive(false);
    }

    public void UpdatePanel(State_Details_Stats_Info info)
    {
        StateName.text = info.StateName;
        StateNameShadow.text = info.StateName;
        Voter_Label.text = info.Voter_Label;
        // Voter and wealth values are multiplied by 1000 before formatting, so 2500 is passed on
        // as 2500000.
        Voter_Value.text = Helpers.FormatLargeNumber(info.Voter_Value * 1000, true);
        Wealth_Label.text = info.Wealth_Label;
        Wealth_Value.text = Helpers.FormatMoneyToString(info.Wealth_Value * 1000, true);
        Electoral_Votes_Label.text = info.Electoral_Votes_Label;
        Electoral_Votes_Value.text = info.Electoral_Votes_Value.ToString();

        Candidate_Standing.UpdatePanel(info.CandidateStandingArray);
        Candidate_Panel_1.UpdatePanel(info.Candidate_Panel_1);
        Candidate_Panel_2.UpdatePanel(info.Candidate_Panel_2);

        // Exactly one arrow shows: the left one when the toggle is true and the right one when it
        // is false.
        WinnerArrow_Left.gameObject.SetActive(info.WinnerIconToggle);
        WinnerArrow_Right.gameObject.SetActive(!info.WinnerIconToggle);

        // The popup is refilled on every update, even while hidden, so it is current when hovering
        // shows it.
        WhyIsCandidateWinningPopup.FillFromWinningPlayer(info.WinningPlayerID, info.StateID);

        // The gap is read from StateDetailsPopup's static state rather than from info, so that
        // state must be set first. A lead under POLLING_MEDIUM_LEAD in either direction hides the
        // winner controls.
        if (Mathf.Abs(StateDetailsPopup.g_State.GetGap()) < Constants.POLLING_MEDIUM_LEAD)
        {
            WinnerControls_Container.gameObject.SetActive(false);
        }
        else
        {
            WinnerControls_Container.gameObject.SetActive(true);
        }
    }

    public void onMouseEnterWhyBtn()
    {
        WhyIsCandidateWinningPopup.gameObject.SetActive(true);
    }

    public void onMouseExitWhyBtn()
    {
        WhyIsCandidateWinningPopup.gameObject.SetActive(false);
    }
}

/// <summary>
/// Plain data for UpdatePanel; CandidateStandingArray must be no longer than the standing panel's
/// Party_Panels.
/// </summary>
[System.Serializable]
public class State_Details_Stats_Info
{
    public string StateName;
    public State_Details_Candidate_Info Candidate_Panel_1;
    public State_Details_Candidate_Info Candidate_Panel_2;

    public string Voter_Label;
    public int Voter_Value;

    public string Wealth_Label;
    public int Wealth_Value;

    public string Electoral_Votes_Label;
    public int Electoral_Votes_Value;

    public bool WinnerIconToggle;
    public int WinningPlayerID;
    public int StateID;

    public Candidate_Standing_Info[] CandidateStandingArray;
}

[System.Serializable]
public class State_Details_Candidate_Info
{
    public bool Winning;
    public Sprite Icon;
    public string Label;
    public string Rating_Label;
    public int Rating_Value;
    public string Enthusiasm_Label;
    public int Enthusiasm_Value;
}
