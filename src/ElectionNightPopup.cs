/*
 * Election-night screen showing both candidates' last names, portraits and running vote totals,
 * plus the states remaining and the current leader. Awake registers the one instance in a static
 * field and marks it visible. The static methods then write to that instance, so it must exist
 * before they are called. The left party fills the _Dem fields and the right party the _Rep
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElectionNightPopup : MonoBehaviour
{
    public Text m_title;

    public Text m_candidateName_Dem;
    public Text m_candidateVotes_Dem;
    public Image m_candidateImage_Dem;

    public Text m_candidateName_Rep;
    public Text m_candidateVotes_Rep;
    public Image m_candidateImage_Rep;

    public Text m_RemainingStates;
    public Text m_CurrentLeader;

    private static ElectionNightPopup g_electionNightPopup;
    private static bool g_bIsVisible = false;

    void Awake()
    {
        g_electionNightPopup = this;
        g_bIsVisible = true;

        CPlayerInfo leftPlayer = World.g_World.GetPlayerFromParty(PartyCategories.PARTY_LEFT);
        m_candidateName_Dem.text = leftPlayer.GetCandidate().m_lastName;
        m_candidateImage_Dem.sprite = leftPlayer.GetCandidate().GetPortraitSprite();

        CPlayerInfo rightPlayer = World.g_World.GetPlayerFromParty(PartyCategories.PARTY_RIGHT);
        m_candidateName_Rep.text = rightPlayer.GetCandidate().m_lastName;
        m_candidateImage_Rep.sprite = rightPlayer.GetCandidate().GetPortraitSprite();

        // The election music starts here only when the game is already over.
        if (World.g_World.m_gameIsOver == true)
        {
            MusicSystem.PlayMusic(MusicTrackType.Election, 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static bool IsVisible()
    {
        return g_bIsVisible;
    }

    public static void Hide()
    {
        g_bIsVisible = false;
        // Destroys the whole popup object that Awake registered.
        Destroy(g_electionNightPopup.gameObject);
    }

    public static void SetScreenTitle(string strTitle)
    {
        g_electionNightPopup.m_title.text = strTitle;
    }

    public static void FillWithElectionData(int intDemVotes, int intRepVotes, CPlayerInfo playerWinner, int currentState)
    {
        g_electionNightPopup.m_candidateVotes_Dem.text = intDemVotes.ToString();
        g_electionNightPopup.m_candidateVotes_Rep.text = intRepVotes.ToString();

        // int.MaxValue means no state count and leaves the field blank; otherwise remaining is 50
        // minus currentState, so 12 shows 38.
        if (currentState == int.MaxValue)
        {
            g_electionNightPopup.m_RemainingStates.text = "";
        }
        else
        {
            g_electionNightPopup.m_RemainingStates.text = (50 - currentState).ToString();
        }

        // A null winner is shown as the localized tie text.
        if (playerWinner == null)
        {
            g_electionNightPopup.m_CurrentLeader.text = Localization.GetString("Common", "Tied");
        }
        else
        {
            g_electionNightPopup.m_CurrentLeader.text = playerWinner.GetCandidate().m_lastName;
        }
    }
};
