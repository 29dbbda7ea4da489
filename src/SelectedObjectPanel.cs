/*
 * Drives one on-screen info panel that describes what the player is hovering or has selected on
 * the map: a state, or a game piece such as a headquarters, operative, ad, interview, candidate,
 * running mate, town hall or political opportunity. Static entry points reach the one live
 * instance through g_SelectedObjectPanel, show it, record the selected piece and call the matching
 * FillWith method. Each FillWith method switches to one of five sub-panels through
 * ToggleInfoPanel, writes names, text and sprites, and records the piece's state in m_State. While
 * a piece is selected, hovering a state neither refills nor hides the panel until
 * DeselectGamePiece clears the selection. Hiding after a rolloff goes through a short countdown
 * that Update ticks down.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SelectedObjectPanel : MonoBehaviour
{
    /// <summary>
    /// Uniform scale applied to the panel's transform once in Awake; for example 0.8 shrinks every
    /// axis to 80%.
    /// </summary>
    public float        m_fScale;

    public Text         m_ObjectName;
    public Image        m_BGImage;
    public Sprite       m_BGSprite_Red;
    public Sprite       m_BGSprite_Blue;
    public Sprite       m_BGSprite_Purple;       //Used for Neutral (Just Poll Data, no State Data)

    public Image        m_StateInfoPanel;
    public Image        m_StateInfo_ElectoralCircleShadow;
    public Text         m_StateInfo_ElectoralVotes;
    /// <summary>
    /// Tints for the enthusiasm rows: FillWithStateInfo gives m_Color_Rep to whichever row belongs
    /// to party 1 and m_Color_Dem to the other row.
    /// </summary>
    public Color        m_Color_Rep;
    public Color        m_Color_Dem;
    public Text         m_StateInfo_FundsText;
    public Image        m_StateInfo_EnthusiasmIcon_Top;
    public Text         m_StateInfo_Enthusiasm_Top;
    public Image        m_StateInfo_EnthusiasmIcon_Bottom;
    public Text         m_StateInfo_Enthusiasm_Bottom;
    /// <summary>
    /// Filled from the state's polling data; it also decides which player is shown in the top row
    /// and which in the bottom enthusiasm row.
    /// </summary>
    public TPMMiniPollingChart m_StateInfo_PollingChart;

    //Headquarters Panel
    public Image        m_HQInfoPanel;
    public Image        m_HQInfo_Icon;
    public Text         m_StateInfo_EffectText1;
    public Text         m_StateInfo_EffectText2;
    public Image        m_StateInfo_EffectIcon1;
    public Image        m_StateInfo_EffectIcon2;
    public Image        m_StateInfo_UpgradeBtn_BG;
    public Button       m_StateInfo_UpgradeBtn;
    /// <summary>
    /// Optional field: every fill except the ad fill checks it for null before hiding it, and
    /// nothing in this class ever shows it.
    /// </summary>
    public Text         m_StateInfo_RecurringText;

    //Operative Panel
    public Image        m_OpInfoPanel;
    public Image        m_OpInfo_Icon;
    public Text         m_OpInfo_EffectText;

    //Generic Panel
    public Image        m_GenericInfoPanel;
    public Image        m_GenericInfo_Icon;
    public Text         m_GenericInfo_Desc;

    //Advertisement Panel
    public Image        m_AdInfoPanel;
    public Image        m_AdInfo_Portrait;
    public Text         m_AdInfo_MainText;
    public Text         m_AdInfo_CostText;
    public Text         m_AdInfo_Stat1Text;
    public Text         m_AdInfo_Stat2Text;

    /// <summary>
    /// Never assigned in this class.
    /// </summary>
    int                 m_PlayerID;
    //Locals
    CState              m_State = null;

    int                 m_HQLevel;

    // ---------- STATICS ------------
    public static SelectedObjectPanel g_SelectedObjectPanel;
    /// <summary>
    /// Piece chosen through an onSelect call, or null when only a state is hovered; while it is
    /// non-null, state rollovers do not refill the panel and rolloffs do not hide it, and
    /// onClickUpgradeHQBtn reads it.
    /// </summary>
    static CPMGamePiece g_SelectedGamePiece = null;
    /// <summary>
    /// Seconds left before the panel hides itself; zero means no hide is pending. It is static so
    /// the static rollover handlers can start and cancel it.
    /// </summary>
    static float        g_autoHideCountdown;

    // =========================================================================================
    void Awake()
    {
        transform.localScale = new Vector3(m_fScale, m_fScale, m_fScale);
        g_SelectedGamePiece = null;
        // Registers this instance as the one every static handler uses, so none of them may run
        // before this Awake; any previous selection is cleared as well.
        g_SelectedObjectPanel = this;
    }

    // =========================================================================================
    void Update()
    {
        if( g_autoHideCountdown > 0 )
        {
            // Counts down only while a hide is pending: a rolloff sets 0.1, and after roughly 0.1
            // s of frames the value goes negative, is reset to 0 and the panel is deactivated.
            g_autoHideCountdown -= Time.deltaTime;
            if( g_autoHideCountdown < 0 )
            {
                g_autoHideCountdown = 0;
                g_SelectedObjectPanel.gameObject.SetActive(false);
            }
        }
    }

    // =========================================================================================
    public void FillWithStateInfo( CState stateIn )
    {
        // Shows only the state sub-panel; the other four are deactivated.
        ToggleInfoPanel(m_StateInfoPanel);

        CPlayerInfo localPlayer = World.g_World.GetCurrentPlayer();

        m_State = stateIn;
        m_ObjectName.text = stateIn.GetLongName();

        StringBuilder sb = new StringBuilder();

        //Funds
        int moneyValue = stateIn.GetWealth() * 1000;
        // Wealth is scaled by 1000 before formatting, so a wealth of 25 is shown as the formatted
        // amount for 25000.
        sb.Append(Helpers.FormatMoneyToString(moneyValue, true));
        m_StateInfo_FundsText.text = sb.ToString();

        m_StateInfo_ElectoralCircleShadow.enabled = true;
        // Concatenating with an empty string turns the vote count into text, e.g. 29 becomes "29".
        m_StateInfo_ElectoralVotes.text = "" + stateIn.GetElectoralVotes();

        //Enthusiasm
        PollingData data = new PollingData();
        // After the election the post-election figures are read; before it, current polling is
        // fetched and passed through EvenOutData before it reaches the chart.
        if (World.g_World.IsPostElection())
            stateIn.GetPollingData_PostElection( ref data );
        else
        {
            stateIn.GetPollingData( ref data, true );
            data.EvenOutData();
        }

        //hide recurring effect text on states
        if (m_StateInfo_RecurringText != null)
            m_StateInfo_RecurringText.gameObject.SetActive(false);

        // The chart must be filled before the following lines ask it for the top and bottom
        // players, because both enthusiasm rows take their players from the chart.
        m_StateInfo_PollingChart.FillFromPollingData(data);

        CPlayerInfo player_top = m_StateInfo_PollingChart.GetPlayer_Top();
        float enthusiasm_top = player_top.GetEnthusiasmInState(stateIn.GetStateID());
        sb.Clear();
        // F1 keeps one decimal, so 42.37 is shown as "42.4%".
        sb.Append(enthusiasm_top.ToString("F1"));
        sb.Append("%");
        m_StateInfo_Enthusiasm_Top.text = sb.ToString();

        float enthusiasm_bottom = m_StateInfo_PollingChart.GetPlayer_Bottom().GetEnthusiasmInState(stateIn.GetStateID());
        sb.Clear();
        sb.Append(enthusiasm_bottom.ToString("F1"));
        sb.Append("%");
        m_StateInfo_Enthusiasm_Bottom.text = sb.ToString();

        // When party 1 is on top, Rep colours go above and Dem colours below; any other party
        // value swaps them.
        if (player_top.GetPoliticalParty() == 1)   //Top Player = Republican
        {
            m_StateInfo_Enthusiasm_Top.color = m_Color_Rep;
            m_StateInfo_EnthusiasmIcon_Top.color = m_Color_Rep;
            m_StateInfo_Enthusiasm_Bottom.color = m_Color_Dem;
            m_StateInfo_EnthusiasmIcon_Bottom.color = m_Color_Dem;
        }
        else
        {
            m_StateInfo_Enthusiasm_Top.color = m_Color_Dem;
            m_StateInfo_EnthusiasmIcon_Top.color = m_Color_Dem;
            m_StateInfo_Enthusiasm_Bottom.color = m_Color_Rep;
            m_StateInfo_EnthusiasmIcon_Bottom.color = m_Color_Rep;
        }
    }

    // =========================================================================================
    public void FillWithHeadquartersInfo( CPMGamePiece HQObjectIn )
    {
        int stateID = HQObjectIn.m_iStateID;
        // m_State is set before the owner check, so an ownerless piece still changes the state
        // used by onClickUpgradeHQBtn and UpdateStateDisplayInfo, while the panel keeps its
        // previous content.
        m_State = CMap.g_CMap.GetState(stateID);

        int hqType = HQObjectIn.m_iObjectType;
        CPlayerInfo player = HQObjectIn.GetPlayerOwner();
        // Without an owner, no panel is toggled and nothing is written.
        if (player == null)
            return;

        ToggleInfoPanel( m_HQInfoPanel );

        int hqLevel = player.GetHQLevelInState(stateID);
        int hqType2 = player.GetHQTypeInState(stateID);
        int stamina = player.GetCurrentStamina();
        // The upgrade control's background GameObject is active only before the election is over,
        // for the local player's own HQ, and below level 3; at level 3 it is hidden.
        m_StateInfo_UpgradeBtn_BG.gameObject.SetActive(World.g_World.IsPostElection() == false && player.IsLocalPlayer() == true
                && hqLevel < 3);
        // Stamina gates the upgrade: with 3 stamina the control is shown but not interactable and
        // its background image is disabled; with 4 or more both are enabled.
        m_StateInfo_UpgradeBtn.interactable = stamina >= 4;
        m_StateInfo_UpgradeBtn_BG.enabled = stamina >= 4;

        m_HQInfo_Icon.gameObject.SetActive(true);
        m_HQInfo_Icon.sprite = Helpers.GetHQIconSprite(HQObjectIn.m_iObjectType);
        m_ObjectName.text = Helpers.GetHQDisplayName(hqType);
        m_StateInfo_EffectText1.text = Helpers.GetHQ_Effect1(hqType);
        m_StateInfo_EffectText2.text = Helpers.GetHQ_Effect2(hqType);
        // The second effect icon follows its text: an empty second effect hides the icon, and any
        // other text shows it.
        if (m_StateInfo_EffectText2.text == "")
            m_StateInfo_EffectIcon2.gameObject.SetActive(false);
        else
            m_StateInfo_EffectIcon2.gameObject.SetActive(true);

        //hide recurring effect text on state HQ
        if (m_StateInfo_RecurringText != null)
            m_StateInfo_RecurringText.gameObject.SetActive(false);

        SetBGColorBasedOnPlayer( player );
    }

    // =========================================================================================
    public void FillWithOperativeInfo( CPMGamePiece OpObjectIn )
    {
        ToggleInfoPanel( m_OpInfoPanel );

        int stateID = OpObjectIn.m_iStateID;
        m_State = CMap.g_CMap.GetState(stateID);

        CPlayerInfo player = OpObjectIn.GetPlayerOwner();
        // Activists supply their own title, description and icon, looked up by the piece's uid;
        // any other operative gets shared localized text and a fixed sprite from the uiassets
        // bundle.
        if (OpObjectIn.IsActivist())
        {
            CPoliticalActivist activist = World.g_World.GetActivist(OpObjectIn.m_uid);
            m_ObjectName.text = activist.GetTitle();
            m_OpInfo_EffectText.text = activist.GetDescription();
            m_OpInfo_Icon.sprite = activist.GetIconSprite();
        }
        else
        {
            World.g_World.GetOperative( OpObjectIn.m_uid );
            m_ObjectName.text = Localization.GetString("Asset", "PoliticalOperative");
            m_OpInfo_EffectText.text = Localization.GetString("Asset", "OperativeEffect");
            m_OpInfo_Icon.sprite = AssetBundleManager.LoadAsset<Sprite>("Operative_Info_Image_WebMaster", "uiassets");
        }

        //hide recurring effect text on state Operative
        if (m_StateInfo_RecurringText != null)
            m_StateInfo_RecurringText.gameObject.SetActive(false);

        SetBGColorBasedOnPlayer(player);
    }

    // =========================================================================================
    public void FillWithAdvertisementInfo( CPMGamePiece AdObjectIn )
    {
        int stateID = AdObjectIn.m_iStateID;
        m_State = CMap.g_CMap.GetState(stateID);
        CPlayerInfo player = AdObjectIn.GetPlayerOwner();

        ToggleInfoPanel(m_AdInfoPanel);

        // Default title; it is replaced below when the ad covers a single state.
        m_ObjectName.text = "Advertisement";

        CAd ad = World.g_World.GetAdFromGamePiece(AdObjectIn);
        if( ad.IsSingleState() )
            m_ObjectName.text = "Newspaper Coverage";

        // The issue name comes from the issue id stored on the ad; the creator's full name is used
        // for the two issue stances, and the targeted candidate's last name for the two candidate
        // stances.
        CIssue issue = World.g_World.GetIssue( ad.GetIssue() );
        CCandidateInfo candidateWhoCreatedAd;
        CCandidateInfo candidateTargeted;
        candidateWhoCreatedAd = ad.GetWhoCreated().GetCandidate();
        candidateTargeted = ad.GetWhoTargeted().GetCandidate();

        // If the stance matches none of the four cases, the main text keeps whatever it held for
        // an earlier ad.
        if( ad.GetStance() == (int)ECandidateStance.Support_Issue )
            m_AdInfo_MainText.text = "I am " + candidateWhoCreatedAd.CalcFullname() + " and I support " + issue.m_DisplayName;
        else if( ad.GetStance() == (int)ECandidateStance.Oppose_Issue )
            m_AdInfo_MainText.text = "I am " + candidateWhoCreatedAd.CalcFullname() + " and I oppose " + issue.m_DisplayName;
        else if (ad.GetStance() == (int)ECandidateStance.Candidate_Supported_Issue)
            m_AdInfo_MainText.text = candidateTargeted.m_lastName + " supports " + issue.m_DisplayName;
        else if (ad.GetStance() == (int)ECandidateStance.Candidate_Opposed_Issue)
            m_AdInfo_MainText.text = candidateTargeted.m_lastName + " opposes " + issue.m_DisplayName;

        // The portrait is always the creating candidate's, even when the text is about the
        // targeted candidate.
        m_AdInfo_Portrait.sprite = candidateWhoCreatedAd.GetPortraitSprite();

        // Cost is scaled by 1000 and shown in the current culture's currency format with no
        // decimals, e.g. 3 becomes 3000 with that culture's symbol and separators; a zero cost
        // blanks the label.
        int moneyValue = ad.GetCostPerMonth() * 1000;
        if( moneyValue != 0 )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Weekly Cost: ");
            sb.AppendFormat("{0:C0}", moneyValue);
            m_AdInfo_CostText.text = sb.ToString();
        }
        else
            m_AdInfo_CostText.text = "";

        // Single-state ads describe a boost in that state only; all other ads also name the
        // surrounding states.
        if( ad.IsSingleState() )
            m_AdInfo_Stat1Text.text = "Weekly Enthusiam Boost in this State only";
        else
            m_AdInfo_Stat1Text.text = "Weekly Enthusiam Boost in State & Surrounding States";
        m_AdInfo_Stat2Text.text = "Changes " + candidateTargeted.CalcFullname() + "'s perceived position on issue";
    }

    // =========================================================================================
    public void FillWithInterviewInfo( CPMGamePiece InterviewObjectIn )
    {
        int stateID = InterviewObjectIn.m_iStateID;
        m_State = CMap.g_CMap.GetState(stateID);

        CPlayerInfo player = InterviewObjectIn.GetPlayerOwner();

        ToggleInfoPanel(m_GenericInfoPanel);
        m_HQInfoPanel.gameObject.SetActive(false);
        m_StateInfoPanel.gameObject.SetActive(false);
        
        // The title names the owner's candidate, so this path expects a non-null owner.
        m_ObjectName.text = "Interview for " + player.GetCandidate().CalcFullname();

        //hide recurring effect text on state Ad
        if (m_StateInfo_RecurringText != null)
            m_StateInfo_RecurringText.gameObject.SetActive(false);

        SetBGColorBasedOnPlayer(player);
    }

    // =========================================================================================
    public void FillWithCandidateInfo( CPMGamePiece CandidateObjectIn )
    {
        ToggleInfoPanel(m_GenericInfoPanel);

        int stateID = CandidateObjectIn.m_iStateID;
        m_State = CMap.g_CMap.GetState(stateID);
        CPlayerInfo player = CandidateObjectIn.GetPlayerOwner();
        CCandidateInfo candidateInfo = CandidateObjectIn.GetCandidate();

        m_ObjectName.text = candidateInfo.CalcFullname();

        // The description is a localized template whose tags are filled from the candidate's
        // standard replacements, plus the owner's party adjective and that party's entry in the
        // world polling data, indexed by party number.
        string desc = Localization.GetString("QuickInfoWin", "CandidateInfo");
        List<TextTagReplacement> replacements = TextTagReplacer.GetStandardReplacements( candidateInfo );
        replacements.Add(new TextTagReplacement() { tag = "PartyAdjective", qualifier = -1, replacement = Helpers.GetPartyAdjective(player.GetPoliticalParty()) });
        replacements.Add(new TextTagReplacement() { tag = "PollingPercent", qualifier = -1, replacement = World.g_World.GetPollingData()[player.GetPoliticalParty()].ToString() });
        desc = TextTagReplacer.ReplaceTags(desc, replacements);

        m_GenericInfo_Desc.text = desc;
        m_GenericInfo_Icon.sprite = candidateInfo.GetPortraitSprite();

        //hide recurring effect text on state Ad
        if (m_StateInfo_RecurringText != null)
            m_StateInfo_RecurringText.gameObject.SetActive(false);

        SetBGColorBasedOnPlayer(player);
    }



    // =========================================================================================
    public void FillWithRunningMateInfo( CPMGamePiece CandidateObjectIn )
    {
        ToggleInfoPanel( m_GenericInfoPanel );

        int stateID = CandidateObjectIn.m_iStateID;
        m_State = CMap.g_CMap.GetState( stateID );
        CPlayerInfo player = CandidateObjectIn.GetPlayerOwner();
        CCandidateInfo presidential = player.GetCandidate();
        CCandidateInfo candidateInfo = player.GetRunningMate();

        CState homeState = CMap.g_CMap.GetState(candidateInfo.m_homeState);

        m_ObjectName.text = candidateInfo.CalcFullname();

        string desc = Localization.GetString("QuickInfoWin", "RunningMateInfo");
        // The standard tags come from the presidential candidate, while the title, the home-state
        // tag and the portrait come from the running mate.
        List<TextTagReplacement> replacements = TextTagReplacer.GetStandardReplacements(presidential);
        replacements.Add(new TextTagReplacement() { tag = "PartyAdjective", qualifier = -1, replacement = Helpers.GetPartyAdjective(player.GetPoliticalParty()) });
        replacements.Add(new TextTagReplacement() { tag = "PollingPercent", qualifier = -1, replacement = World.g_World.GetPollingData()[player.GetPoliticalParty()].ToString() });
		replacements.Add(new TextTagReplacement() { tag = "RunningMateState", qualifier = -1, replacement = homeState.GetLongName() });
		desc = TextTagReplacer.ReplaceTags(desc, replacements);

        m_GenericInfo_Desc.text = desc;
        m_GenericInfo_Icon.sprite = candidateInfo.GetPortraitSprite();

        //hide recurring effect text on state Ad
        if( m_StateInfo_RecurringText != null )
            m_StateInfo_RecurringText.gameObject.SetActive(false);

        SetBGColorBasedOnPlayer(player);
    }

    // =========================================================================================
    public void FillWithTownHallInfo( CPMGamePiece TownHallObjectIn )
    {
        int stateID = TownHallObjectIn.m_iStateID;
        m_State = CMap.g_CMap.GetState(stateID);

        CPlayerInfo player = TownHallObjectIn.GetPlayerOwner();

        ToggleInfoPanel(m_GenericInfoPanel);

        m_ObjectName.text = Helpers.GetPartyName(player.GetPoliticalParty() ) + " " + Localization.GetString("Common", "TownHall");

        // An owner matching the current player gets the own-town-hall text; any other owner gets
        // the opponent text.
        if( player.GetID() == World.g_World.GetCurrentPlayerID())
            m_GenericInfo_Desc.text = Localization.GetString("QuickInfoWin", "TownHall");
        else
            m_GenericInfo_Desc.text = Localization.GetString("QuickInfoWin", "OpponentTownHall");

        // Party 0 gets the Blue sprite and any other party gets the Red one.
        if (player.GetPoliticalParty() == 0)
            m_GenericInfo_Icon.sprite = AssetBundleManager.LoadAsset<Sprite>("HQ_OutreachCenter_L1_Blue", "uiassets");
        else
            m_GenericInfo_Icon.sprite = AssetBundleManager.LoadAsset<Sprite>("HQ_OutreachCenter_L1_Red", "uiassets");

        //hide recurring effect text on state Townhall
        if( m_StateInfo_RecurringText != null )
            m_StateInfo_RecurringText.gameObject.SetActive(false);

        SetBGColorBasedOnPlayer(player);
    }

    // =========================================================================================
    public void FillWithPoliticalOpportunityInfo(CPMGamePiece PoliticalOpportunityObjectIn)
    {
        int stateID = PoliticalOpportunityObjectIn.m_iStateID;
        m_State = CMap.g_CMap.GetState(stateID);

        CPlayerInfo player = PoliticalOpportunityObjectIn.GetPlayerOwner();

        ToggleInfoPanel(m_GenericInfoPanel);

        // Title, description and icon are fixed; only m_State and the owner passed on below depend
        // on the piece.
        m_ObjectName.text = Localization.GetString("Common", "PoliticalOpportunity");

        m_GenericInfo_Desc.text = Localization.GetString("QuickInfoWin", "PoliticalOpportunity");
        m_GenericInfo_Icon.sprite = AssetBundleManager.LoadAsset<Sprite>("qm_yellow", "uiassets");            

        //hide recurring effect text on state Townhall
        if (m_StateInfo_RecurringText != null)
            m_StateInfo_RecurringText.gameObject.SetActive(false);

        SetBGColorBasedOnPlayer(player);
    }

    // =========================================================================================
    void SetBGColorBasedOnPlayer( CPlayerInfo playerOwner )
    {
    }

    // =========================================================================================
    void SetBGColorBasedOnPolls( PollingData polls )
    {
    }
    
    // =========================================================================================
    void ToggleInfoPanel( Image panelToEnable )
    {
        // Each of the five sub-panels is active only if it is the image passed in, so exactly one
        // is shown; passing any other image hides all five.
        m_OpInfoPanel.gameObject.SetActive( panelToEnable == m_OpInfoPanel );
        m_StateInfoPanel.gameObject.SetActive(panelToEnable == m_StateInfoPanel );
        m_HQInfoPanel.gameObject.SetActive(panelToEnable == m_HQInfoPanel );
        m_GenericInfoPanel.gameObject.SetActive(panelToEnable == m_GenericInfoPanel );
        m_AdInfoPanel.gameObject.SetActive(panelToEnable == m_AdInfoPanel );
    }

    // =========================================================================================
    public void onClickUpgradeHQBtn()
    {
        // Expects a selected piece. This handler belongs to the HQ panel, whose fill also set
        // m_State from that same piece's state.
        CPlayerInfo player = g_SelectedGamePiece.GetPlayerOwner();
        if (player != null && player.IsLocalPlayer())
        {
            //Force to Local Player Cnadidate - incase they were controlling an opponent to get hte "Upgrade Available" notification so
            // they can see it.
            World.g_World.SelectLocalPlayerCandidate(true);

            // Requests the next level for the state in m_State, e.g. level 1 asks for 2.
            int hqLevel = player.GetHQLevelInState(g_SelectedGamePiece.m_iStateID);
            Game.g_game.RequestHQUpgrade(player.GetID(), m_State.GetStateID(), hqLevel+1);
        }
    }

    // =========================================================================================
    public static void onRolloverState( CState stateIn )
    {
        // Clearing the countdown cancels a hide started by a rolloff, so moving from one state
        // straight onto the next keeps the panel up.
        g_autoHideCountdown = 0;
        // The panel is shown even when the fill below is skipped; in that case it keeps its
        // current content.
        g_SelectedObjectPanel.gameObject.SetActive(true);
        if (g_SelectedGamePiece == null)                //only allow this if no Game Piece is selected
            if (World.g_World.GetWeekGoal() != 0)       //... and we aren't in intro screens
                g_SelectedObjectPanel.FillWithStateInfo( stateIn );
    }

    // =========================================================================================
    public static void onRolloffState( CState stateIn )
    {
        // A hide is scheduled only when the pointer leaves the state currently displayed and no
        // piece is selected; the 0.1 s delay gives a following rollover time to cancel it.
        if( stateIn == g_SelectedObjectPanel.m_State &&
            g_SelectedGamePiece == null )
            g_autoHideCountdown = 0.1f;
    }

    // =========================================================================================
    public static void UpdateStateDisplayInfo( )
    {
        // Redraws the state view in place. m_State can also hold the state of a previously
        // selected piece, and that state is then the one redrawn.
        if( g_SelectedGamePiece == null && g_SelectedObjectPanel.m_State != null )
        {
            g_SelectedObjectPanel.FillWithStateInfo( g_SelectedObjectPanel.m_State );
        }
    }


    // =========================================================================================
    public static void onSelectHQ( CPMGamePiece HQObject )
    {
        // Each onSelect handler shows the panel, records the piece so that hovering stops
        // overriding it, then fills the matching sub-panel.
        g_SelectedObjectPanel.gameObject.SetActive(true);
        g_SelectedGamePiece = HQObject;
        g_SelectedObjectPanel.FillWithHeadquartersInfo( HQObject );
    }

    // =========================================================================================
    public static void onSelectOperative( CPMGamePiece OPObject )
    {
        g_SelectedObjectPanel.gameObject.SetActive(true);
        g_SelectedGamePiece = OPObject;
        g_SelectedObjectPanel.FillWithOperativeInfo(OPObject);
    }
           
    // =========================================================================================
    public static void onSelectAdvertisement( CPMGamePiece AdObject )
    {
        g_SelectedObjectPanel.gameObject.SetActive(true);
        g_SelectedGamePiece = AdObject;
        g_SelectedObjectPanel.FillWithAdvertisementInfo( AdObject );
    }

    // =========================================================================================
    public static void onSelectInterview( CPMGamePiece InterviewObject )
    {
        g_SelectedObjectPanel.gameObject.SetActive(true);
        g_SelectedGamePiece = InterviewObject;
        g_SelectedObjectPanel.FillWithInterviewInfo(InterviewObject);
    }

    // =========================================================================================
    public static void onSelectCandidate( CPMGamePiece CandidateObject )
    {
        g_SelectedObjectPanel.gameObject.SetActive(true);
        g_SelectedGamePiece = CandidateObject;
        g_SelectedObjectPanel.FillWithCandidateInfo(CandidateObject);
    }

    // =========================================================================================
    public static void onSelectRunningMate( CPMGamePiece CandidateObject )
    {
        g_SelectedObjectPanel.gameObject.SetActive( true );
        g_SelectedGamePiece = CandidateObject;
        g_SelectedObjectPanel.FillWithRunningMateInfo( CandidateObject );
    }

    // =========================================================================================
    public static void onSelectTownHall( CPMGamePiece TownHallObject )
    {
        g_SelectedObjectPanel.gameObject.SetActive(true);
        g_SelectedGamePiece = TownHallObject;
        g_SelectedObjectPanel.FillWithTownHallInfo(TownHallObject);
    }

    // =========================================================================================
    public static void onSelectPoliticalOpportunity(CPMGamePiece PolticalOpportunityObject)
    {
        g_SelectedObjectPanel.gameObject.SetActive(true);
        g_SelectedGamePiece = PolticalOpportunityObject;
        g_SelectedObjectPanel.FillWithPoliticalOpportunityInfo(PolticalOpportunityObject);
    }

    // =========================================================================================
    public static void DeselectGamePiece()
    {
        // Clearing the selection lets the next state rollover fill the panel again; the local
        // player's candidate is reselected, as in the upgrade handler.
        g_SelectedGamePiece = null;
        g_SelectedObjectPanel.gameObject.SetActive(false);
        World.g_World.SelectLocalPlayerCandidate( true );
    }
}
