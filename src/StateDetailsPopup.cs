/*
 * Popup that shows statistics and top issues for one state. On Start it picks the state, builds a
 * stats info and an issues info from world and polling data, and hands each to its panel. The
 * chosen state, the last polling snapshot and a visibility flag are static, so they are shared
 * with other code for as long as the popup exists. The Done button clears the flag and destroys
 * the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StateDetailsPopup : MonoBehaviour 
{
    
    /// <summary>
    /// Assigned in the inspector. The update methods log and skip when these are missing.
    /// </summary>
    public State_Issues_Panel State_Issues_Panel;
    public State_Details_Stats_Panel State_Details_Panel;
    
    
    
    /// <summary>
    /// Set in Start, and read by both Setup methods, so Start must run before either of them is
    /// called.
    /// </summary>
    public static CState g_State;
    /// <summary>
    /// Holds the polling used for the last stats build, and is null between Start and the end of
    /// SetupStateDetails.
    /// </summary>
    public static PollingData g_Polls;

    /// <summary>
    /// Raised in Start and OnEnable, and cleared in OnDisable and onClickButton_Done.
    /// </summary>
    static bool g_bIsVisible;
    /// <summary>
    /// Builds every value the stats panel shows for g_State: localized labels, population, wealth
    /// and electoral votes, the three party percentages, and one info per candidate with
    /// enthusiasm, rating and leader flags.
    /// </summary>
    public State_Details_Stats_Info SetupStateDetails()
    {
        State_Details_Stats_Info stateInfo = new State_Details_Stats_Info()
        {
            StateName = g_State.GetLongName(),
            Voter_Label = Localization.GetString("StateDetailsWnd", "PopulationTitle"),
            Voter_Value = g_State.GetVotingPopulation(),
            Wealth_Label = Localization.GetString("StateDetailsWnd", "WealthTitle"),
            Wealth_Value = g_State.GetWealth(),
            Electoral_Votes_Label = Localization.GetString("Common", "Votes"),
            Electoral_Votes_Value = g_State.GetElectoralVotes()
        };


        {
            Candidate_Standing_Info[] popularityArray = new Candidate_Standing_Info[3];
            PollingData polls = new PollingData();


            // After the election the final result polling is used. Before it, live polling is read
            // and then passed through EvenOutData.
            if (World.g_World.IsPostElection())
            {
                g_State.GetPollingData_PostElection(ref polls);
            }
            else
            {
                g_State.GetPollingData(ref polls, true);
                polls.EvenOutData();
            }

            // The array order is D, I, R. Each percentage is truncated to an int, so 47.9 becomes
            // 47.
            popularityArray[0] = new Candidate_Standing_Info()
            {
                Party_Percent = (int)polls.D()
            };

            popularityArray[1] = new Candidate_Standing_Info()
            {
                Party_Percent = (int)polls.I()
            };

            popularityArray[2] = new Candidate_Standing_Info()
            {
                Party_Percent = (int)polls.R()
            };

            stateInfo.CandidateStandingArray = popularityArray;
            g_Polls = polls;
        }


        {
            // The left-party player always fills panel 1 and the right-party player panel 2.
            CPlayerInfo P1 = World.g_World.GetPlayerFromParty(PartyCategories.PARTY_LEFT);
            CPlayerInfo P2 = World.g_World.GetPlayerFromParty(PartyCategories.PARTY_RIGHT);


            PollingData P1Poll = World.g_World.GetStateRawPoints(g_State.GetStateID(), P1.GetID());
            PollingData P2Poll = World.g_World.GetStateRawPoints(g_State.GetStateID(), P2.GetID());

            // The float sum is truncated before the integer division by 100, and Rating_Value
            // divides by 10 again. A sum of 4567.8 gives 4567, then 45, then a rating of 4.
            int TotalP1 = (int)(P1Poll.D() + P1Poll.R() + P1Poll.I()) / 100;
            int TotalP2 = (int)(P2Poll.D() + P2Poll.R() + P2Poll.I()) / 100;



            int P1_enth = (int)P1.GetEnthusiasmInState(g_State.GetStateID());
            int P2_enth = (int)P2.GetEnthusiasmInState(g_State.GetStateID());

            // WhoWins is compared with GeneralIndices.P1 or P2 to pick the leader or loser labels,
            // and with the player IDs to set Winning and WinnerIconToggle.
            int WhoWins = g_State.WhoWouldWin();


            State_Details_Candidate_Info info1 = new State_Details_Candidate_Info()
            {
                Label = P1.GetCandidate().CalcFullname(),
                Icon = P1.GetCandidate().GetPortraitSprite(),

                Enthusiasm_Label = Localization.GetString("StateDetailsWnd", (WhoWins == (int)GeneralIndices.P1) ? "LeaderEnthusiasmTitle" : "LoserEnthusiasmTitle"),
                Enthusiasm_Value = P1_enth,

                Rating_Label = Localization.GetString("StateDetailsWnd", (WhoWins == (int)GeneralIndices.P1) ? "LeaderRatingTitle" : "LoserRatingTitle"),
                Rating_Value = TotalP1 / 10,
                Winning = (WhoWins == P1.GetID())
            };
            stateInfo.Candidate_Panel_1 = info1;





            State_Details_Candidate_Info info2 = new State_Details_Candidate_Info()
            {
                Label = P2.GetCandidate().CalcFullname(),
                Icon = P2.GetCandidate().GetPortraitSprite(),

                Enthusiasm_Label = Localization.GetString("StateDetailsWnd", (WhoWins == (int)GeneralIndices.P2) ? "LeaderEnthusiasmTitle" : "LoserEnthusiasmTitle"),
                Enthusiasm_Value = P2_enth,

                Rating_Label = Localization.GetString("StateDetailsWnd", (WhoWins == (int)GeneralIndices.P2) ? "LeaderRatingTitle" : "LoserRatingTitle"),
                Rating_Value = TotalP2 / 10,
                Winning = (WhoWins == P2.GetID())
            };
            stateInfo.Candidate_Panel_2 = info2;




            // True only when the winner's ID equals the left-party player's ID.
            stateInfo.WinnerIconToggle = (WhoWins == P1.GetID()) ? true : false;

            stateInfo.WinningPlayerID = WhoWins;
        }

        stateInfo.StateID = g_State.GetStateID();

        return stateInfo;
    }

    public void UpdateStateDetails(State_Details_Stats_Info info)
    {
        if (State_Details_Panel == null)
        {
            Debug.Log("'State_Details_Panel' is not hooked up.");
            return;
        }
        State_Details_Panel.UpdatePanel(info);
    }




    /// <summary>
    /// Uses the state selected on the main map when there is one, and otherwise the state the
    /// current player is in. The stats panel is then built before the issues panel.
    /// </summary>
    void Start()
    {
        g_bIsVisible = true;

        // Cleared so that SetupStateDetails stores a fresh snapshot.
        g_Polls = null;

        g_State = MainGameWnd.g_selectedState;

        if (g_State == null)
            g_State = World.g_World.GetStatePlayerIsIn(World.g_World.GetCurrentPlayerID());

        
        State_Details_Stats_Info state_details_info = SetupStateDetails();
        UpdateStateDetails(state_details_info);


        State_Issues_Info state_issues_info = SetupStateIssues();
        UpdateStateIssues(state_issues_info);
    }

    /// <summary>
    /// Builds the top-issues list for g_State, with one entry per important issue that
    /// GetImportantIssues returns for the level value 5 and all party categories.
    /// </summary>
    public State_Issues_Info SetupStateIssues()
    {
        State_Issues_Info stateType = new State_Issues_Info();

        stateType.Title = "Top State Issues";

        stateType.Issues = new State_Issues_List_Info();
        stateType.Issues.infoList = new List<State_Issues_List_Item_Info>();



        World.g_World.GetCurrentPlayer().GetHQLevelInState(g_State.GetStateID());
        World.g_World.GetCurrentPlayer().GetHQTypeInState(g_State.GetStateID());



        int IssueLevel = 5;
        State_Issues_List_Item_Info Issue;

        {
            CIssueList importantIssues = new CIssueList();
            g_State.GetImportantIssues(PartyCategories.NUM_PARTY_CATEGORIES, ref importantIssues, IssueLevel);

            CPlayerInfo playerLeft = World.g_World.GetPlayerFromParty(PartyCategories.PARTY_LEFT);
            CPlayerInfo playerRight = World.g_World.GetPlayerFromParty(PartyCategories.PARTY_RIGHT);



            // For each issue, the state's party scores are stored in the order left, independent,
            // right, followed by the stances of the left and right players in this state. Every
            // value is truncated to an int.
            for (int i = 0; i < importantIssues.GetNumIssues(); ++i)
            {
                Issue = new State_Issues_List_Item_Info();

                CIssue currentIssue = importantIssues.GetIssue(i);




                Issue.Label = currentIssue.GetDisplayName();

                PollingData issuePolls = new PollingData();
                g_State.GetIssueScore(currentIssue.GetTag(), ref issuePolls, true);
                Issue.Party_Stance_Array[0] = (int)issuePolls[(int)PartyCategories.PARTY_LEFT];
                Issue.Party_Stance_Array[1] = (int)issuePolls[(int)PartyCategories.PARTY_INDEPENDENT];
                Issue.Party_Stance_Array[2] = (int)issuePolls[(int)PartyCategories.PARTY_RIGHT];




                Issue.Candidate_Stance_Array[0] = (int)playerLeft.GetIssueStance(currentIssue.GetTag(), g_State.GetStateID());
                Issue.Candidate_Stance_Array[1] = (int)playerRight.GetIssueStance(currentIssue.GetTag(), g_State.GetStateID());

                Issue.Candidate_Score_Array[0] = (int)playerLeft.GetIssueStance(currentIssue.GetTag(), g_State.GetStateID());
                Issue.Candidate_Score_Array[1] = (int)playerRight.GetIssueStance(currentIssue.GetTag(), g_State.GetStateID());



                stateType.Issues.infoList.Add(Issue);
            }
        }

        return stateType;
    }

    /// <summary>
    /// Logs and returns when the panel is not assigned, so a missing reference does not stop the
    /// popup from opening.
    /// </summary>
    public void UpdateStateIssues(State_Issues_Info info)
    {
        if (State_Issues_Panel == null)
        {
            Debug.Log("'State_Issues_Panel' is not defined in the editor");
            return;
        }

        State_Issues_Panel.UpdatePanel(info);
    }


    /// <summary>
    /// Clears the visibility flag before Destroy, because OnDisable only runs when the object is
    /// actually torn down.
    /// </summary>
    public void onClickButton_Done()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Back);

        g_bIsVisible = false;

        Destroy(this.gameObject);
    }


    public static bool IsVisible()
    {
        return g_bIsVisible;
    }

    void OnDisable()
    {
        g_bIsVisible = false;
    }

    void OnEnable()
    {
        g_bIsVisible = true;
    }
}
