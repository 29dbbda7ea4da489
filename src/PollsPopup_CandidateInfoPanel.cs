using UnityEngine;

public class PollsPopup_CandidateInfoPanel : MonoBehaviour
{
	public UnityEngine.UI.Text m_CandidateName;

    public UnityEngine.UI.Text m_ElectoralVotes_Title;
    public UnityEngine.UI.Text m_ElectoralVotes_Value;

    public UnityEngine.UI.Text m_Stat1_Name;
    public UnityEngine.UI.Text m_Stat1_Value;

    public UnityEngine.UI.Text m_Stat2_Name;
    public UnityEngine.UI.Text m_Stat2_Value;

    public UnityEngine.UI.Text m_Stat3_Name;
    public UnityEngine.UI.Text m_Stat3_Value;

    public UnityEngine.UI.Text m_Stat4_Name;
    public UnityEngine.UI.Text m_Stat4_Value;

    public UnityEngine.UI.Image m_CandidatePortrait;

    private CCandidateInfo m_Candidate;
    // Use this for initialization
    void Awake ()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// Fills the panel from the player's candidate and the current election data.
	/// </summary>
	public void SetCandidate(CPlayerInfo playerIn)
	{
		m_Candidate = playerIn.GetCandidate();

		// Just use the full name, they do not get an official title yet
		m_CandidateName.text = m_Candidate.CalcFullname();

		// Load the candidate's portrait
        Sprite candidatePhoto = m_Candidate.GetPortraitSprite();
        if (candidatePhoto != null)
        {
            m_CandidatePortrait.sprite = candidatePhoto;
        }

		PollingData electorIdealPollData = new PollingData();
		PollingData popularPollData = new PollingData();
		// Before the election scheduled votes are left out; after it they are counted.
		World.g_World.GetElectionData(electorIdealPollData, popularPollData, !World.g_World.IsPostElection());		// GetElectionData() takes a boolean as "ignoreScheduledVotes" so just pass in opposite of "Is it post election?" here

		// Title of number of electoral votes
		m_ElectoralVotes_Title.text = Localization.GetString("Common", "ElectoralVotes");

		// Electoral votes
		int iPartyIndex = playerIn.GetPoliticalParty();
		m_ElectoralVotes_Value.text = ((int)electorIdealPollData[iPartyIndex]).ToString();

		// Popular vote
		m_Stat1_Name.text = Localization.GetString("Common", "PopularVote") + ":";
		// Popular votes are stored in thousands, so 1234 shows as 1,234,000 worth.
		m_Stat1_Value.text = Helpers.FormatLargeNumber((int)popularPollData[iPartyIndex] * 1000, true);

		// Money Spent
		m_Stat2_Name.text = Localization.GetString("Common", "MoneySpent") + ":";
		// Money spent is likewise in thousands before formatting.
		m_Stat2_Value.text = Helpers.FormatMoneyToString((int)(playerIn.GetMoneySpent() * 1000.0f), true);

        // Ideology points spent
        m_Stat3_Name.text = "Ideology Pts. Spent:";
        m_Stat3_Value.text = playerIn.GetIdeologyPointsSpent().ToString();

        // The fourth stat slot is left blank.
        m_Stat4_Name.text = "";
        m_Stat4_Value.text = "";
	}
}
