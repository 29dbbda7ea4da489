/*
 * Shows a newspaper popup that gets a random tilt and a sound on Start. It is filled either from
 * an advertisement message, with the attacker and target surnames and the issue, or from an
 * interview, whose response quality picks a localized headline and story. The static g_bIsVisible
 * reports whether a popup is open and is cleared when Done destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewspaperPopup : MonoBehaviour
{
	public Image m_NewspaperBG;
	public Text m_NewspaperName;
	public Text m_HeaderText;
	public Text m_SubText;
	public Image m_CandidateImage;
	public Button m_DoneBtn;

	private bool m_bElectionMode;

	private static bool g_bIsVisible;

	// Start is called before the first frame update
	void Start()
    {
		// Random tilt between -10 and 10 degrees.
		m_NewspaperBG.transform.eulerAngles = new Vector3(0, 0, Random.Range(-10f, 10f));
		SoundSystem.PlaySound(SoundFxType.Newspaper);
		g_bIsVisible = true;
	}

    // Update is called once per frame
    void Update()
    {

    }

	public void FillFromAdvertisement(GAMEMSG_ADDATA msgData)
	{
		// The integer Random.Range excludes its maximum, so this picks 1 to 7 for keys Newspaper_1
		// to Newspaper_7.
		int randomNewspaper = Random.Range(1, 8);
		int localPlayerID = World.g_World.GetLocalOpponentID();

		CIssue theIssue = World.g_World.GetIssue(msgData.AdData.strIssueTag);
		CCandidateInfo candidateMakingExpense = World.g_World.GetPlayer(msgData.AdData.iPlayerWhoCreated).GetCandidate();
		CCandidateInfo candidateTargeted = World.g_World.GetPlayer(msgData.AdData.iPlayerTargeted).GetCandidate();

		m_bElectionMode = false;

		m_CandidateImage.sprite = candidateMakingExpense.GetPortraitSprite();

		string display = "Newspaper_" + randomNewspaper;
		m_NewspaperName.text = Localization.GetString("NewspaperWnd", display);

		m_HeaderText.text = candidateMakingExpense.m_lastName + " Blasts " + candidateTargeted.m_lastName;
		m_SubText.text = candidateTargeted.m_lastName + "'s stance on " + theIssue.m_DisplayName + " is Dangerous...";
	}

	public void FillFromInterview(string strForum, CPlayerInfo player, float responseQuality)
	{
		int randomNewspaper = Random.Range(1, 8);

		m_bElectionMode = false;

		CCandidateInfo candidate = player.GetCandidate();

		m_CandidateImage.sprite = candidate.GetPortraitSprite();

		string display = "Newspaper_" + randomNewspaper;
		m_NewspaperName.text = Localization.GetString("NewspaperWnd", display);

		// random here determines the tone of the headline
		int headLine;
		// Maps quality to the headline number: above 0.75 gives 8, above 0.5 gives 4–7, below 0.25
		// gives 1, and anything else, including exactly 0.5, gives 2 or 3. Example: 0.6 gives a
		// random 4–7.
		if (responseQuality > 0.5f)
		{
			if (responseQuality > 0.75f)
				headLine = 8;
			else
				headLine = Random.Range(4, 8);
		}
		else
		{
			if (responseQuality < 0.25f)
				headLine = 1;
			else
				headLine = Random.Range(2, 4);
		}

		string display2 = "Headline_" + headLine;
		// The headline and story share one number, so tone stays consistent between them.
		string display3 = "Story_" + headLine;

		string headLineStr = Localization.GetString("NewspaperWnd", display2);
		string storyStr = Localization.GetString("NewspaperWnd", display3);

		var replacements = TextTagReplacer.GetStandardReplacements(candidate);

		// Adds a ShowName tag filled with the forum name to the candidate's standard tags.
		replacements.Add(new TextTagReplacement()
		{
			qualifier = -1,
			tag = "ShowName",
			replacement = strForum
		});

		m_HeaderText.text = TextTagReplacer.ReplaceTags(headLineStr, replacements);
		m_SubText.text = TextTagReplacer.ReplaceTags(storyStr, replacements);
	}

	public void onClickDoneBtn()
	{
		g_bIsVisible = false;
		// Clears the flag before destroying, so IsVisible returns false from then on.
		Destroy(gameObject);
	}

	public static bool IsVisible()
	{
		return g_bIsVisible;
	}

}
