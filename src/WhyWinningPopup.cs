/*
 * Builds the popup that explains why the current player leads or trails in a state.
 * FillFromWinningPlayer stores the state and chooses winning or losing mode depending on whether
 * the winner is the current player. It then sets the title and the body. The body joins localized
 * sentences, then replaces placeholder tokens with sized numbers taken from raw polling sums,
 * enthusiasm and party strength for the player and the opponent. The two "they" modes get a title
 * but produce an empty body.
 */
using UnityEngine;
using UnityEngine.UI;

public class WhyWinningPopup : MonoBehaviour
{
    public Text m_ScreenTitle;
    public Text m_ParagraphText;
    /// <summary>
    /// The state whose data the body text reads; FillFromWinningPlayer sets it.
    /// </summary>
    public int m_StateID;

    public WHY_MODE m_WhyWinningMode;
    public enum WHY_MODE
    {
        WHY_AM_I_WINNING,
        WHY_AM_I_LOSING,
        WHY_ARE_THEY_WINNING,
        WHY_ARE_THEY_LOSING,

        NUM_WHY_WND_MODES
    };
    void Start ()
    {
    }

    void Update ()
    {
    }

    /// <summary>
    /// Any ID other than the current player's, including an opponent or an unknown ID, selects
    /// losing mode.
    /// </summary>
    public void FillFromWinningPlayer(int winningPlayer, int stateID)
    {
        m_StateID = stateID;
        if(winningPlayer == World.g_World.GetCurrentPlayerID())
        {
            m_WhyWinningMode = WHY_MODE.WHY_AM_I_WINNING;
        }
        else
        {
            m_WhyWinningMode = WHY_MODE.WHY_AM_I_LOSING;
        }

        // The title and body both read m_WhyWinningMode, so the mode must be set before these
        // calls.
        CalculateTitle();
        CalculateBodyText();
    }

    private void CalculateTitle()
    {
        // The default case covers NUM_WHY_WND_MODES and leaves the previous title text in place.
        switch (m_WhyWinningMode)
        {
            case WHY_MODE.WHY_AM_I_WINNING:
                m_ScreenTitle.text = Localization.GetString("WhyWnd", "WhyIWin");
                break;

            case WHY_MODE.WHY_AM_I_LOSING:
                m_ScreenTitle.text = Localization.GetString("WhyWnd", "WhyILose");
                break;

            case WHY_MODE.WHY_ARE_THEY_WINNING:
                m_ScreenTitle.text = Localization.GetString("WhyWnd", "WhyTheyWin");
                break;

            case WHY_MODE.WHY_ARE_THEY_LOSING:
                m_ScreenTitle.text = Localization.GetString("WhyWnd", "WhyTheyLose");
                break;

            default:
                break;
        }
    }

    private void CalculateBodyText()
    {
        // Text building.
        string bodyText = "";

        // Get Player and Opponent
        CCandidateInfo player = World.g_World.GetCurrentPlayer().GetCandidate();
        CState state = CMap.g_CMap.GetState(m_StateID);

        PartyCategories opponentParty;
        // Any party other than PARTY_LEFT counts as right, so the opponent becomes left.
        if (player.GetPoliticalParty() == PartyCategories.PARTY_LEFT) opponentParty = PartyCategories.PARTY_RIGHT;
        else opponentParty = PartyCategories.PARTY_LEFT;

        // Get the Polling Data of the Player and Opponent
        PollingData playerRawPolling   = World.g_World.GetStateRawPoints(m_StateID, World.g_World.GetCurrentPlayerID());
        // Polling is looked up by player ID, not by party.
        PollingData opponentRawPolling = World.g_World.GetStateRawPoints(m_StateID, World.g_World.GetCurrentOpponentID());

        // Get The Polling sum of the Player and Opponent
        int playerRawSum   = (int)(playerRawPolling.D()   + playerRawPolling.R()   + playerRawPolling.I())  /100;
        int opponentRawSum = (int)(opponentRawPolling.D() + opponentRawPolling.R() + opponentRawPolling.I())/100;

        // Get the Enthusiasm of the Player and Opponent
        float playerEnthusiasm   = state.GetPlayerEnthusiasm     (World.g_World.GetCurrentPlayerID());
        float opponentEnthusiasm = state.GetPlayerEnthusiasm     (World.g_World.GetCurrentOpponentID());

        // The total score is the raw sum times enthusiasm, truncated, then divided by 100. For
        // example, a raw sum of 12 with enthusiasm 75 gives 900 / 100 = 9.
        int playerTotalScore   = ((int)(playerRawSum * playerEnthusiasm)/100);
        int opponentTotalScore = ((int)(opponentRawSum * opponentEnthusiasm)/100);

        // Get Party Strength
        int playerPartyStrength   = state.GetPartyPercentage(player.GetPoliticalParty());
        int opponentPartyStrength = state.GetPartyPercentage(opponentParty);

        // In winning mode the sentence choice does not depend on the numbers; the numbers enter
        // only through the placeholders.
        if (m_WhyWinningMode == WHY_MODE.WHY_AM_I_WINNING)
        {
            bodyText += Localization.GetString("WhyWnd", "Why_Sentence_Winning");
            bodyText += Localization.GetString("WhyWnd", "Why_Sentence_Score");
            bodyText += "\r\n";
            bodyText += Localization.GetString("WhyWnd", "Why_Awareness1");
            bodyText += Localization.GetString("WhyWnd", "Why_Awareness2");
            bodyText += "\r\n";
            bodyText += Localization.GetString("WhyWnd", "Why_Quick");
            bodyText += Localization.GetString("WhyWnd", "Why_And");
            bodyText += "\r\n";
            bodyText += Localization.GetString("WhyWnd", "Why_Sentence3");
            bodyText += Localization.GetString("WhyWnd", "Why_Sentence4");
            bodyText += "\r\n";
            bodyText += Localization.GetString("WhyWnd", "Why_Summary");
        }

        else if (m_WhyWinningMode == WHY_MODE.WHY_AM_I_LOSING)
        {
            // When the opponent's party is stronger, a Why_Opponent opening is added and four line
            // breaks are used. Otherwise only two breaks are used, so the score and awareness
            // sentences, and the quick and sentence lines, run together.
            if (playerPartyStrength < opponentPartyStrength)
            {
                bodyText += Localization.GetString("WhyWnd", "Why_Opponent");
                bodyText += Localization.GetString("WhyWnd", "Why_Sentence_Losing");
                bodyText += Localization.GetString("WhyWnd", "Why_Sentence_Score");
                bodyText += "\r\n";
                bodyText += Localization.GetString("WhyWnd", "Why_Awareness1");
                bodyText += Localization.GetString("WhyWnd", "Why_Awareness2");
                bodyText += "\r\n";
                bodyText += Localization.GetString("WhyWnd", "Why_Quick");
                bodyText += Localization.GetString("WhyWnd", "Why_And");
                bodyText += "\r\n";
                bodyText += Localization.GetString("WhyWnd", "Why_Sentence3");
                bodyText += Localization.GetString("WhyWnd", "Why_Sentence4");
                bodyText += "\r\n";
                bodyText += Localization.GetString("WhyWnd", "Why_Summary");
            }
            else
            {
                bodyText += Localization.GetString("WhyWnd", "Why_Sentence_Losing");
                bodyText += Localization.GetString("WhyWnd", "Why_Sentence_Score");
                bodyText += Localization.GetString("WhyWnd", "Why_Awareness1");
                bodyText += Localization.GetString("WhyWnd", "Why_Awareness2");
                bodyText += "\r\n";
                bodyText += Localization.GetString("WhyWnd", "Why_Quick");
                bodyText += Localization.GetString("WhyWnd", "Why_And");
                bodyText += Localization.GetString("WhyWnd", "Why_Sentence3");
                bodyText += Localization.GetString("WhyWnd", "Why_Sentence4");
                bodyText += "\r\n";
                bodyText += Localization.GetString("WhyWnd", "Why_Summary");
            }
        }

        // Placeholders are replaced after all sentences are joined. The shown issue score divides
        // the raw sum by 10 again, so a raw sum of 12 displays as 1.
        bodyText = bodyText.Replace("MY_ISSUE_SCORE"       , "<size='24'>" + (playerRawSum/10).ToString() + "</size>");
        bodyText = bodyText.Replace("THEIR_ISSUE_SCORE"    , "<size='24'>" + (opponentRawSum/10).ToString() + "</size>");
        // Enthusiasm is truncated to an integer and shown with a percent sign, so 74.9 displays as
        // 74%.
        bodyText = bodyText.Replace("MY_ENTHUSIASM"        , "<size=24>" + ((int)playerEnthusiasm).ToString() + "%</size>");
        bodyText = bodyText.Replace("THEIR_ENTHUSIASM"     , "<size=24>" + ((int)opponentEnthusiasm).ToString() + "%</size>");
        // The total scores are divided by 10 again for display, so 9 shows as 0 and 25 shows as 2.
        bodyText = bodyText.Replace("MY_TOTAL_SCORE"       , "<size=24>" + (playerTotalScore/10).ToString() + "</size>");
        bodyText = bodyText.Replace("THEIR_TOTAL_SCORE"    , "<size=24>" + (opponentTotalScore/10).ToString() + "</size>");
        bodyText = bodyText.Replace("MY_PARTY_STRENGTH"    , "<size=24>" + playerPartyStrength.ToString() + "%</size>");
        bodyText = bodyText.Replace("THEIR_PARTY_STRENGTH" , "<size=24>" + opponentPartyStrength.ToString() + "%</size>");

        //Change \r\n Text
        bodyText = bodyText.Replace("/r/n", "\r\n");

        // The Replace just above turns literal "/r/n" sequences in the localized strings into real
        // line breaks. The size tags render only if this Text has rich text enabled.
        m_ParagraphText.text = bodyText;
    }
}
