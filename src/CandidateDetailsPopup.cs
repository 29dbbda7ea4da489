/*
 * Shows a candidate details popup. A caller first stores the candidate with the static
 * SetCandidate, then Start fills in the portrait, the name, and a text block of party, home state,
 * stamina, fundraising and description. The Done button destroys the popup, and a static flag
 * shared by all instances reports whether one is showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CandidateDetailsPopup : MonoBehaviour
{
	public Text m_CandidateName;

	public Text m_MiscStatsText;

	public CandidatePortrait m_CandidatePortrait;

	static private CCandidateInfo g_Candidate;
	
	static bool g_bIsVisible = false;
	
	// Use this for initialization
	void Start()
	{		
		g_bIsVisible = true;

		CCandidateInfo info = g_Candidate;
		// Reads the static candidate, so SetCandidate must be called before the popup starts; with
		// a null candidate this line throws.
		CStateInfo stateInfo = CMap.g_CMap.GetStateInfo( info.m_homeState );

		m_CandidatePortrait.SetCandidate( info );
		m_CandidateName.text = info.CalcFullname();

		string strMiscStats = "";

		// Party
		strMiscStats += Helpers.GetPoliticalPartyName( info.m_politicalParty );
		strMiscStats += " from ";
		strMiscStats += stateInfo.m_strName;
		strMiscStats += "\r\n\r\n";

		// Stamina, fundraising
		strMiscStats += "Stamina: ";
		strMiscStats += info.m_stamina;
		strMiscStats += "\r\n";
		strMiscStats += "Fundraising: ";
		strMiscStats += info.m_fundraisingAbility;
		strMiscStats += "\r\n\r\n";

		// BIO/description
		strMiscStats += info.m_description;
		strMiscStats += "\r\n";

		m_MiscStatsText.text = strMiscStats;
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void onClickButton_Done()
	{
		SoundSystem.PlaySound( SoundFxType.Button_Back );

		g_bIsVisible = false;
		Destroy( gameObject );
	}
	
	public static bool IsVisible()
	{
		return g_bIsVisible;
	}

	public static void SetCandidate( CCandidateInfo candidateIn )
	{
		g_Candidate = candidateIn;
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
