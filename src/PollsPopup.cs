/*
 * Builds the exit-poll popup: it fills both party candidate panels and surnames, then lists issue
 * rows from the world's exit-poll data. In each entry's polls, index 0 feeds the Dem column, index
 * 1 the Rep column, and index 2 is the divisor that is also shown as the voter figure. Before the
 * election, issues past the first eight are merged into an Others row and a TOTAL row is added.
 * After the election, at most ten issues are listed and neither summary row is added. A static
 * flag records whether the popup is showing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PollsPopup : MonoBehaviour 
{
	public PollsPopup_CandidateInfoPanel m_CandidatePanel_Dem;
	public PollsPopup_CandidateInfoPanel m_CandidatePanel_Rep;

	public ListboxManager m_pollsList;

	public UnityEngine.UI.Text m_CandidateNameDem;
	public UnityEngine.UI.Text m_CandidateNameRep;

    /// <summary>
    /// Static, so IsVisible can be read without a reference to the popup, and one flag is shared by
    /// every instance.
    /// </summary>
    private static bool g_bIsVisible = false;

    // Use this for initialization
    void Start ()
	{
		g_bIsVisible = true;
		CPlayerInfo playerDem = World.g_World.GetPlayerFromParty(PartyCategories.PARTY_LEFT);
		CPlayerInfo playerRep = World.g_World.GetPlayerFromParty(PartyCategories.PARTY_RIGHT);

		m_CandidatePanel_Rep.SetCandidate(playerRep);
		m_CandidatePanel_Dem.SetCandidate(playerDem);
		m_CandidateNameDem.text = playerDem.GetCandidate().m_lastName;
		m_CandidateNameRep.text = playerRep.GetCandidate().m_lastName;

		m_pollsList.ClearList();

		// get data from world and put in list box
		List<PollingData.ExitPollData> listEntries = World.g_World.GetExitPollData();

		bool bIsPostElection = World.g_World.IsPostElection();

		PollingData finalExitPoll = new PollingData();
		PollingData finalOther = new PollingData();


		for (int i = 0; i < listEntries.Count; ++i)
		{
			// Every entry is summed before either cutoff check, so the TOTAL row also counts the
			// issues folded into Others.
			finalExitPoll = finalExitPoll + listEntries[i].polls;

			// Before the election, entries from index 8 onward only add to the Others sum, so at
			// most eight issue rows appear.
			if (!bIsPostElection && i >= 8 )
			{
				finalOther = finalOther + listEntries[i].polls;
				continue;
			}

			// After the election, listing stops at index 10, so at most ten issues show and later
			// entries are ignored.
			if (bIsPostElection && i >= 10)
			{
				// end of list of post election, break out
				break;
			}

			CIssue issue = World.g_World.GetIssue(listEntries[i].strIssue);

			string entryIssueString = issue.m_DisplayName;
            // Example: polls of 30, 20 and 50 give a row showing 50.0%, 60.0% and 40.0%.
            CreateIssueEntry(entryIssueString, listEntries[i].polls[2], (listEntries[i].polls[0] / listEntries[i].polls[2])*100f, (listEntries[i].polls[1] / listEntries[i].polls[2])*100f);
		}

		if (!bIsPostElection)
		{
			string detailString = Localization.GetString("ExitPollWnd", "EntryText_Others");
			string totalString = Localization.GetString("ExitPollWnd", "EntryText_TOTAL");

			// If no issues fell past the cutoff, finalOther is empty and its percentages are shown
			// as zero.
			float otherCount = finalOther[2];
			CreateIssueEntry(detailString, otherCount, otherCount != 0f ? (finalOther[0] / otherCount)*100f : 0f, otherCount != 0f ? (finalOther[1] / otherCount)*100f : 0f);
            CreateIssueEntry(totalString, finalExitPoll[2], (finalExitPoll[0] / finalExitPoll[2])*100f, (finalExitPoll[1] / finalExitPoll[2])*100f);
		}
	}

	// Update is called once per frame
	void Update () 
	{
	}

	void CreateIssueEntry(string issueName, float voterCount, float demValue, float repValue)
	{
		// The row is filled in a callback given to AppendEntry, and it is filled only when an
		// entry object is passed in.
		m_pollsList.AppendEntry(null, (int index, GameObject entry) =>
		{
			if (entry != null)
			{
				Polls_TopIssueEntry entryScript = entry.GetComponent<Polls_TopIssueEntry>();
				entryScript.FillIssueEntry(issueName, voterCount, demValue, repValue);
			}
		});
	}

	public void onClickDoneBtn()
	{
		SoundSystem.PlaySound(SoundFxType.Button_Back);

        // The flag is cleared before Destroy so IsVisible reports false at once.
        g_bIsVisible = false;
		Destroy(gameObject);
    }

    public static bool IsVisible()
    {
        return g_bIsVisible;
    }

	/// <summary>
	/// Keeps the static flag in step with the object's active state when the popup is hidden or
	/// shown without being destroyed.
	/// </summary>
	void OnDisable()
	{
        g_bIsVisible = false;
	}

	void OnEnable()
	{
        g_bIsVisible = true;
    }
}
