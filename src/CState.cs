/*
 * Represents one map state as a Unity component that reads its data, computes polling and issue
 * scores, and tints its meshes. Static values live in a CStateInfo that is looked up in
 * CMap.g_CMap by m_stateID on every access, so the ID must be set before any getter or setter
 * runs. Votes, enthusiasm and issue modifiers come from World.g_World, and the color methods blend
 * those numbers into zoom-dependent colors passed to Tint. Each Adjust method changes a modifier,
 * drops the cached sorted issue sets so GetImportantIssues rebuilds them, and marks both players'
 * vote info dirty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CState :MonoBehaviour
{
	/// <summary>
	/// Nothing is cached here: every use goes back to CMap.g_CMap with the current m_stateID.
	/// Changing the ID redirects all getters and setters to another record, and the setters write
	/// into that looked-up record, not into this component.
	/// </summary>
	private CStateInfo m_pInfo
	{
		get{ return CMap.g_CMap.GetStateInfo(m_stateID); }
	}
	// Every state can toggle the tinting on/off
	public MeshRenderer m_pMesh;
	public MeshRenderer m_pOutline;
	const float STATE_THICKNESS = 1.5f;
	const float STATE_BORDER_WIDTH = 0.4f;
	const float STATE_SELECTED_ADJUSTMENT = -0.85f;

	public Color m_colorBorder;
	[HideInInspector]
	public Color m_initialcolorBorder;
	public Color m_colorHighlight;
	[HideInInspector]
	public Color m_initialcolorHighlight;
	public bool m_bHighlight;
	public bool m_bSelected;
	public bool m_bTint;

	// Base States are only ones that have ids
	public bool m_bExtension;
	/// <summary>
	/// These renderers are read only when m_bExtension is true. In that case game pieces, piece
	/// locations, VFX, tint, outline color and the selection animation all also apply to the
	/// extension mesh.
	/// </summary>
	public MeshRenderer m_pMeshExtension;
	public MeshRenderer m_pOutlineExtension;

	public MeshRenderer m_pPointer;

	public int m_stateID;
	public bool m_bIsContested;

	/// <summary>
	/// Indexed by player ID, so only IDs 0 and 1 are valid. Any other ID throws
	/// IndexOutOfRangeException in the dirty-flag methods.
	/// </summary>
	public bool[] bVoteInfoDirty = new bool[2];
	public int[] iVoteTallies = new int[2];
	public int[,] aiPartyTallies = new int[2, 3];

	public List<GamePieceLocation> m_aLocations;

	public CState() 
	{
		m_pMesh	= null;  
		m_pOutline = null;
		m_bHighlight = false; 
		m_bTint = false;
		m_bExtension = false;
	}

	/// <summary>
	/// Runs every frame. It passes true to GetComponentsInChildren so inactive pieces are counted
	/// too, which lets the extension mesh switch back on while its pieces are hidden. The border
	/// colors are also refreshed here so they follow the camera zoom continuously.
	/// </summary>
	public void Update()
	{
		if (m_bExtension)
		{
			if (m_pMeshExtension.GetComponentsInChildren<CPMGamePiece>(true).Length > 0)
				m_pMeshExtension.gameObject.SetActive(true);
			else
				m_pMeshExtension.gameObject.SetActive(false);
		}

		ColorStateBorders();
	}

	public void SetStateID(int id)
	{
		m_stateID = id;
	}

	public int GetStateID()
	{
		return m_stateID;
	}

	public void SetLongName(string szName)
	{
		m_pInfo.m_strName = szName;
	}

	public string GetLongName()
	{
		return m_pInfo.m_strName;
	}

	public void SetName(string szName)
	{
		SetLongName(szName);
	}

	public string GetName()
	{
		return GetLongName();
	}

	public void SetShortName(string szName)
	{
		m_pInfo.m_strShortName = szName;
	}

	public string GetShortName()
	{
		return m_pInfo.m_strShortName;
	}

	public void SetUID(int uid)
	{
		m_pInfo.m_uid = uid;
	}

	public int GetUID()
	{
		return m_pInfo.m_uid;
	}

	public void SetWealth(int wealth)
	{
		m_pInfo.m_ulWealth = wealth;
	}

	public int GetWealth()
	{
		return m_pInfo.m_ulWealth;
	}

	public void SetVotingPopulation(int pop)
	{
		m_pInfo.m_ulVotingPop = pop;
	}

	public int GetVotingPopulation()
	{
		return m_pInfo.m_ulVotingPop;
	}

	public void SetElectoralVotes(int votes)
	{
		m_pInfo.m_ulElecVotes = votes;
	}

	public int GetElectoralVotes()
	{
		return m_pInfo.m_ulElecVotes;
	}

	public void SetGenderPercentage(int ulCategory, int ulValue)
	{
		m_pInfo.m_aulGenderPercents[ulCategory].SetData(ulValue);
	}

	public int GetGenderPercentage(int ulCategory)
	{
		return m_pInfo.m_aulGenderPercents[ulCategory].GetData();
	}

	public void SetRacePercentage(int ulCategory, int ulValue)
	{
		m_pInfo.m_aulRacePercents[ulCategory].SetData(ulValue);
	}

	public int GetRacePercentage(int ulCategory)
	{
		return m_pInfo.m_aulRacePercents[ulCategory].GetData();
	}

	public void SetAgePercentage(int ulCategory, int ulValue)
	{
		m_pInfo.m_aulAgePercents[ulCategory].SetData(ulValue);
	}

	public int GetAgePercentage(int ulCategory)
	{
		return (m_pInfo.m_aulAgePercents[ulCategory].GetData());
	}

	public void SetIncomePercentage(int ulCategory, int ulValue)
	{
		m_pInfo.m_aulIncomePercents[ulCategory].SetData(ulValue);
	}

	public int GetIncomePercentage(int ulCategory)
	{
		return m_pInfo.m_aulIncomePercents[ulCategory].GetData();
	}

	public void SetPartyPercentage(int ulCategory, int ulValue)
	{
		m_pInfo.m_aulPartyPercents[ulCategory].SetData(ulValue);
	}

	public int GetPartyPercentage(PartyCategories categoryIn)
	{
		return m_pInfo.m_aulPartyPercents[(int)categoryIn].GetData();
	}

	/// <summary>
	/// Scans the party percentages in index order and keeps the first strict maximum. A value equal
	/// to the running maximum returns NUM_PARTY_CATEGORIES at once as a tie marker. Only a tie with
	/// the current leader counts: [40, 40, 20] returns the tie marker, but [50, 30, 30] returns
	/// index 0, because the second 30 is compared only with 50. An empty list returns
	/// PARTY_INVALID.
	/// </summary>
	public PartyCategories GetMajorityParty()
	{
		PartyCategories maxParty = PartyCategories.PARTY_INVALID;
		int maxDataPercentage = Int32.MinValue;
		for (int i = 0; i < m_pInfo.m_aulPartyPercents.Count; i++)
		{
			if (m_pInfo.m_aulPartyPercents[i].GetData() > maxDataPercentage)
			{
				maxDataPercentage = m_pInfo.m_aulPartyPercents[i].GetData();
				maxParty = (PartyCategories)i;
			}
			else if (m_pInfo.m_aulPartyPercents[i].GetData() == maxDataPercentage)
			{
				//return default so we know its a tie..
				return PartyCategories.NUM_PARTY_CATEGORIES;
			}
		}
		return maxParty;
	}

	public void SetViewsPercentage(int ulCategory, int ulValue)
	{
		m_pInfo.m_aulViewsPercents[ulCategory].SetData(ulValue);
	}

	public int GetViewsPercentage(int ulCategory)
	{
		return m_pInfo.m_aulViewsPercents[ulCategory].GetData();
	}

	// Image name, not full path
	public void SetThumbnailImage(string image)
	{
		m_pInfo.m_strImage = image;
	}

	// Image name, not full path
	public string GetThumbnailImage()
	{
		return m_pInfo.m_strImage;
	}

	public int GetNumVoters(PartyCategories partyIn)
	{
		// Dividing by 100.0f keeps the percentage as a float, so there is no integer truncation.
		// For example, a voting population of 1000 and a party percentage of 45 gives 1000 * 0.45
		// = 450 voters.
		return Mathf.RoundToInt( m_pInfo.m_ulVotingPop * (float)(GetPartyPercentage(partyIn) / 100.0f) );
	}
		

	// Since the m_aulAdjacentStates is shared for a given id among multiple game objects, I'm assuming the adjacent states don't change 
	// and returning just a reference to it to avoid reallocations.
	public List<int> GetAdjacentStates()
	{
		return(m_pInfo.m_aulAdjacentStates);
	}

	public int GetNumAdjacentStates()
	{
		return m_pInfo.m_aulAdjacentStates.Count;
	}

	public bool IsAdjacent(int ulState)
	{
		return m_pInfo.m_aulAdjacentStates.Contains(ulState);
	}

	/// <summary>
	/// Writes the shader's "_Color" property on the main mesh and, for extended states, on the
	/// extension mesh as well. Every ColorStateBasedOn method finishes through this call.
	/// </summary>
	public void Tint(Color colTint)
	{
		m_pMesh.material.SetColor("_Color", colTint);
		if (m_bExtension)
			m_pMeshExtension.material.SetColor("_Color", colTint);	
	}

	public GameObject GetGamePieceParent()
	{
		if (m_bExtension)
			return m_pMeshExtension.gameObject;
		
		return gameObject;
	}

	/// <summary>
	/// Hands out piece locations without repeats. On the first call, or after the list is used up,
	/// it collects every GamePieceLocation under the piece parent and shuffles them. Each call then
	/// removes and returns the first one. The result is the location's local position, and it is
	/// Vector3.zero when the state has no locations.
	/// </summary>
	public Vector3 GetRandomPointInState()
	{
		Vector3 center = Vector3.zero;
		if (m_aLocations == null || m_aLocations.Count == 0)
		{
			GamePieceLocation[] locations;
			if (m_bExtension)
				locations = m_pMeshExtension.GetComponentsInChildren<GamePieceLocation>();
			else
				locations = GetComponentsInChildren<GamePieceLocation>();
			m_aLocations = new List<GamePieceLocation>(locations);
			Helpers.ShuffleList(m_aLocations);
		}
		if (m_aLocations.Count > 0)
		{
			center = m_aLocations[0].transform.localPosition;
			m_aLocations.RemoveAt(0);
		}
		return center;
	}


	public void EnableTint(bool bEnable)
	{
	}
		
	public bool IsTintEnabled()
	{
		return m_bTint;
	}	
		
	public void HighlightBorder(bool bHighlight)
	{
	}
		
		
	public bool IsHighlight()
	{ 
		return m_bHighlight; 
	}		

	public void HighlightOutline(int piece, bool bHighlight)
	{
	}

	public int CalcElectoralVotes()
	{
		return m_pInfo.m_ulElecVotes;
	}

	public bool GetStrategyDefaultRight()
	{
		return m_pInfo.m_strategyDefaultRight;
	}

	public bool GetStrategyDefaultLeft()
	{
		return m_pInfo.m_strategyDefaultLeft;
	}

	/// <summary>
	/// Requires an AnimatedObject on this object and, for extended states, on the extension mesh;
	/// GetComponent returns null otherwise and the Enable call throws.
	/// </summary>
	public void SelectState()
	{
		DisplayInfoInUI();

		// enlarge it
		this.GetComponent<AnimatedObject>().Enable();
		if (m_bExtension)
			m_pMeshExtension.GetComponent<AnimatedObject>().Enable();
	}

	public void DeselectState()
	{

		this.GetComponent<AnimatedObject>().Disable();
		if (m_bExtension)
			m_pMeshExtension.GetComponent<AnimatedObject>().Disable();
	}

	public void RollOverState()
	{
		MainGameWnd.SetRolloverObject_State(this);
	}
		
	public void RolloffState()
	{
		MainGameWnd.onRolloffState(this);
	}

	public void DisplayInfoInUI()
	{
	}
		
	/// <summary>
	/// Returns silently if the asset bundle has no asset with that name. The loaded asset is cast
	/// to GameObject, so a non-GameObject asset throws here.
	/// </summary>
	public void SpawnVFXAtEachPosition(string vfxAssetName, string vfxAssetBundle = "vfx")
	{
		UnityEngine.Object vfxPrefab = AssetBundleManager.LoadAsset(vfxAssetName, vfxAssetBundle);
		if (vfxPrefab == null)
			return;

		GamePieceLocation[] locations;
		if (m_bExtension)
			locations = m_pMeshExtension.GetComponentsInChildren<GamePieceLocation>();
		else
			locations = GetComponentsInChildren<GamePieceLocation>();

		//for every location in this state spawn an "explosion" vfx
		for (int i = 0; i < locations.Length; ++i)
		{
			// The instance is created at the location's world position and then reparented.
			// Setting transform.parent keeps that world position, while scale and rotation are
			// reset relative to the new parent.
			GameObject vfxInstance = Instantiate((GameObject)vfxPrefab, locations[i].transform.position, Quaternion.identity);
			vfxInstance.transform.parent = GetGamePieceParent().transform;
			vfxInstance.transform.localScale = Vector3.one;
			vfxInstance.transform.localRotation = Quaternion.identity;
		}
	}
		
	public void PlayStateParticles(float duration = -1.0f)
	{
	}

	public void StopStateParticles(float afterTime = -1.0f)
	{
	}

	/// <summary>
	/// Coroutine: it must be started with StartCoroutine to wait. A null action only waits.
	/// </summary>
	public IEnumerator DelayAction(float time, UnityAction action)
	{
		yield return new WaitForSeconds(time);
		if (action != null)
			action ();
	}

	/// <summary>
	/// Zoom percent 0 gives the zoomed-in colors and 1 gives the zoomed-out colors. The emission
	/// color goes to the outline's AnimatedObject, so each outline renderer must carry one.
	/// </summary>
	public void ColorStateBorders()
	{
		//Make the state outline a color based on the zoom level
		float percent = CameraMovement.GetZoomPercent();
		Color c = Color.Lerp(Constants.STATE_BORDER_COLOR_ZOOMED_IN, Constants.STATE_BORDER_COLOR_ZOOMED_OUT, percent);
		Color e = Color.Lerp(Constants.STATE_BORDER_EMISSION_ZOOMED_IN, Constants.STATE_BORDER_EMISSION_ZOOMED_OUT, percent);
		m_pOutline.material.SetColor("_Color", c);
		m_pOutline.GetComponent<AnimatedObject>().startEmissionColor = e;
		if (m_bExtension)
		{
			m_pOutlineExtension.material.SetColor("_Color", c);
			m_pOutlineExtension.GetComponent<AnimatedObject>().startEmissionColor = e;
		}
	}

	public void ColorStateBasedOnMajorityParty()
	{
		//Make the state a color based on the majority party percent
		PartyCategories party = GetMajorityParty();
		// Only an empty party list gives PARTY_INVALID, so the tint is skipped only in that case.
		if (party != PartyCategories.PARTY_INVALID)
		{
			float percent = CameraMovement.GetZoomPercent();
			Color c = Color.Lerp(Constants.PARTY_COLOR_ZOOMED_IN[(int)party], Constants.PARTY_COLOR_ZOOMED_OUT[(int)party], percent);
			Tint(c);
		}
	}

	/// <summary>
	/// Chooses a palette index: 0 is the default, 2 or 4 mean one side holds a lead above
	/// POLLING_MEDIUM_LEAD, and the enthusiasm step adds 1 to whatever index it leaves.
	/// m_bIsContested is set only when the final index is 1.
	/// </summary>
	public void ColorStateBasedOnWinner()
	{
		Color[] colorsZoomedIn = Constants.STATE_COLORS_ZOOMED_IN;
		Color[] colorsZoomedOut = Constants.STATE_COLORS_ZOOMED_OUT;
		int colorIndex = 0;
		PollingData p = new PollingData();
		if (GetPollingData(ref p, false))
		{
			p.EvenOutData();

			float playerEnthusiasm = GetPlayerEnthusiasm(0);
			float aiEnthusiasm = GetPlayerEnthusiasm(1);

			int majorityParty = p.GetMajorityParty();
			// GetGap(null) fetches fresh polling data rather than the evened-out copy in p, so the
			// lead test and the majority test can work from different numbers.
			if (majorityParty < (int)PartyCategories.NUM_PARTY_CATEGORIES && Mathf.Abs(GetGap(null)) > Constants.POLLING_MEDIUM_LEAD)
			{
				colorIndex = majorityParty == (int)PartyCategories.PARTY_DEMOCRAT ? 2 : 4;
			}
			
			// If either player's enthusiasm is above 40, a close race overrides any lead. For
			// example, Democrat 45, Republican 40 and Independent 15 give |45 - 40| = 5, which is
			// below 15 / 2 = 7.5, so the index resets to 0 and then becomes 1, which marks the
			// state as contested.
			if (playerEnthusiasm > 40 || aiEnthusiasm > 40)
			{
				if (Mathf.Abs(p[(int)PartyCategories.PARTY_DEMOCRAT] - p[(int)PartyCategories.PARTY_REPUBLICAN]) < p[(int)PartyCategories.PARTY_INDEPENDENT] / 2.0f)
				{
					colorIndex = 0;
				}
				colorIndex++;	//strongly / medium-strongly 
			}
		}

		float percent = CameraMovement.GetZoomPercent();
		Color c = Color.Lerp(colorsZoomedIn[colorIndex], colorsZoomedOut[colorIndex], percent);
		Tint(c);
		m_bIsContested = (colorIndex == 1);
	}

	public void ColorStateBasedOnWealth()
	{
		Color unownedColor = new Color(0.55f, 0.55f, 0.55f, 1.0f);
		Color ownedColor = new Color(1.0f, 1.0f, 0.0f, 1.0f);
		int minWealth = World.g_World.GetMinimumWealth();
		float rangeWealth = World.g_World.GetMaximumWealth() - minWealth;
		// Maps wealth linearly onto 0 to 1 across all states. For example, a minimum of 10, a
		// maximum of 110 and a wealth of 60 give (60 - 10) / 100 = 0.5, halfway from grey to
		// yellow. The int subtraction is divided by a float, so the fraction is not truncated.
		float percentWealth = (GetWealth() - minWealth) / rangeWealth;
		Color lerpedColor = Color.Lerp(unownedColor, ownedColor, percentWealth);
		Tint(lerpedColor);
	}

	public void ColorStateBasedOnElectoralVotes()
	{
		Color unownedColor = new Color(0.55f, 0.55f, 0.55f, 1.0f);
		Color ownedColor = new Color(1.0f, 0.0f, 1.0f, 1.0f);
		int minElecVote = World.g_World.GetMinimumElectoralVote();
		float rangeElecVote = World.g_World.GetMaximumElectoralVote() - minElecVote;
		// Same linear mapping as the wealth tint. With a minimum of 3, a maximum of 53 and 28
		// votes, the fraction is 25 / 50 = 0.5.
		float percentElecVotes = (GetElectoralVotes() - minElecVote) / rangeElecVote;
		Color lerpedColor = Color.Lerp(unownedColor, ownedColor, percentElecVotes);
		Tint(lerpedColor);
	}

	public void ColorStateBasedOnEnthusiasm()
	{
		Color unownedColor = new Color(0.55f, 0.55f, 0.55f, 1.0f);
		Color ownedColor = new Color(0.05f, 1.0f, 0.05f, 1.0f);
		// Enthusiasm of 5 or less counts as zero, and the remaining 95 points span the whole
		// blend. For example, 50 gives (50 - 5) / 95 ≈ 0.47. Color.Lerp clamps its t value, so
		// anything above 100 still gives full green.
		float minEnthusiasm = Mathf.Max (0.0f, GetPlayerEnthusiasm(World.g_World.GetCurrentPlayerID()) - 5.0f);
		float percentEnthusiasm = minEnthusiasm / 95.0f;
		Color lerpedColor = Color.Lerp(unownedColor, ownedColor, percentEnthusiasm);
		Tint(lerpedColor);
	}

	public void ColorStateBasedOnParty(int iPartyID)
	{
		float percent = CameraMovement.GetZoomPercent();
		Color c = Color.Lerp(Constants.PARTY_COLOR_ZOOMED_IN[iPartyID], Constants.PARTY_COLOR_ZOOMED_OUT[iPartyID], percent);
		Tint(c);
	}

	/// <summary>
	/// Fills aIssues with up to intMaxNumIssues issues, most important first, and returns how many
	/// were added. aIssues is always replaced with a new list, so on the early returns the caller
	/// gets an empty list and 0.
	/// </summary>
	public int GetImportantIssues(PartyCategories partyID, ref CIssueList aIssues, int intMaxNumIssues)
	{
		aIssues = new CIssueList();
		int iPartyID = (int)partyID;
		if (intMaxNumIssues <= 0 || (int)partyID > (int)PartyCategories.PARTY_ALL)
		{
			return(0);
		}

		//New Sorted list: use existing list, if possible
		if (m_pInfo.m_aImportantIssues[iPartyID] == null)
		{
			m_pInfo.m_aImportantIssues[iPartyID] = new SortedSet<CIssue>(new IssueImportanceCompare(GetStateID(), iPartyID));		//that unintuitive comparer is used so that issues are sorted from most to least important
			if (m_pInfo.m_aImportantIssues[iPartyID] == null)
			{
				return (0);
			}
			// Every issue on the map is inserted. The comparer returns 0 only for equal tags, so
			// issues with the same tag collapse into one entry.
			int numIssues = CMap.g_CMap.GetNumIssues();
			for (int i = 0; i < numIssues; i++)
			{
				CIssue pIssue = CMap.g_CMap.GetIssue(i);
				m_pInfo.m_aImportantIssues[iPartyID].Add(pIssue);
			}
		}
		
		if (m_pInfo.m_aImportantIssues[iPartyID].Count == 0)
		{
			return(0);
		}
		
		int numResults;
		numResults = 0;
		// Walks the set in comparer order and skips null entries, so numResults counts only the
		// issues actually added to aIssues.
		SortedSet<CIssue>.Enumerator i2 = m_pInfo.m_aImportantIssues[iPartyID].GetEnumerator();
		while (i2.MoveNext())
		{
			if (i2.Current != null)
			{
				aIssues.AddIssue(i2.Current);
				numResults++;
				if (numResults >= intMaxNumIssues)
				{
					break;
				}
			}
		}
		return(numResults);
	}

	public void ReCalcImportantIssues (PartyCategories partyIn)
	{
		ReCalcImportantIssues((int)partyIn);
	}

	public void ReCalcImportantIssues(int partyID)
	{
		m_pInfo.ReCalcImportantIssues(partyID);
	}

	/// <summary>
	/// Converts raw vote counts into percentages of the voting population. The party of player 0
	/// decides which count is "player" and which is "other". The remainder goes to independents. If
	/// the two counts together exceed 100%, the excess is taken equally from both sides. For
	/// example, 600 and 500 votes out of 1000 give 60% and 50%, which is 10% too much, so each side
	/// loses 5, giving 55, 45 and 0. This method always returns true.
	/// </summary>
	public bool GetPollingData(ref PollingData dataOut, bool bIncludeError = false)
	{
		CState pState = this;

		if (dataOut == null)
		{
			dataOut = new PollingData();
		}

		int playerParty = (int)World.g_World.GetPlayerParty(0) == 0 ? 0 : 1;
		int otherParty = 1 - playerParty;
		float playerVotes = World.g_World.GetStateVotesFor(GetStateID(), playerParty);
		float otherVotes = World.g_World.GetStateVotesFor(GetStateID(), otherParty);
		float votingPop = pState.GetVotingPopulation();
		float playerPolled = playerVotes / votingPop * 100.0f;
		float otherPolled = otherVotes / votingPop * 100.0f;

		float indiePoll = 100.0f - (playerPolled + otherPolled);
		if (indiePoll < 0.0f)
		{
			playerPolled += indiePoll / 2.0f;
			otherPolled += indiePoll / 2.0f;
			indiePoll = 0.0f;
		}
		// The order is other, independent, player, not the order the values were computed in.
		dataOut.SetPollingNumbers(otherPolled, indiePoll, playerPolled);

		return true;
	}

	public bool GetPollingData_PostElection(ref PollingData pollData)
	{
		bool success = GetPollingData(ref pollData, false);
		if (success)
		{
			pollData.SeparateIndependents();
		}
		return success;
	}

	/// <summary>
	/// Ties, including 0 to 0, keep the cached coin-flip result. Only a strict majority of votes
	/// overrides it.
	/// </summary>
	public int WhoWouldWin()
	{
		int demVotes = World.g_World.GetStateVotesFor(GetStateID(), (int)PartyCategories.PARTY_DEMOCRAT);
		int repVotes = World.g_World.GetStateVotesFor(GetStateID(), (int)PartyCategories.PARTY_REPUBLICAN);
		int winner = World.g_World.GetCachedCoinFlipForState(m_stateID);	// This value is cached when the campaign starts to ensure consistent AI state outcomes (no mid-game changing states)
		if (demVotes > repVotes)
		{
			winner = (int)PartyCategories.PARTY_DEMOCRAT;
		}
		else if (repVotes > demVotes)
		{
			winner = (int)PartyCategories.PARTY_REPUBLICAN;
		}
		return winner;
	}

	/// <summary>
	/// Returns the gap between polling slots 0 and 1 as a fraction of their combined absolute size,
	/// from -1 to 1. For example, 55 and 45 give (55 - 45) / 100 = 0.1. If both slots are zero, it
	/// returns 0 instead of dividing.
	/// </summary>
	public float GetGap(PollingData pData = null)
	{
		if (pData == null)
		{
			pData = new PollingData();
			GetPollingData(ref pData, false);
		}
		float iGap1;
		float iGap2;
		float fResult = 0.0f;

		iGap1 = pData[0];
		iGap2 = pData[1];
		float fGap = (iGap1 - iGap2);
		float fTotal = Mathf.Abs(iGap1) + Mathf.Abs(iGap2);
		if (fTotal != 0)
		{
			fResult = (((float)fGap) / fTotal);
		}
		return(fResult);
	}

	/// <summary>
	/// Starts from each party's base importance of the issue in this state and then adds all five
	/// modifier importances, with no position weighting. The clamp to ±300 applies only when
	/// modifiers exist, so the bare base values are left unclamped. Unlike GetIssueScore, this does
	/// not create dataOut when it is null.
	/// </summary>
	public bool GetIssueImportance(string strIssue, ref PollingData dataOut)
	{
		CIssue issue = CMap.g_CMap.GetIssue(strIssue);
		if (issue == null)
		{
			return(false);
		}
		dataOut.fPercents[(int)PartyCategories.PARTY_DEMOCRAT] = issue.GetStateImportance(m_stateID, (int)PartyCategories.PARTY_DEMOCRAT);
		dataOut.fPercents[(int)PartyCategories.PARTY_REPUBLICAN] = issue.GetStateImportance(m_stateID, (int)PartyCategories.PARTY_REPUBLICAN);
		dataOut.fPercents[(int)PartyCategories.PARTY_INDEPENDENT] = issue.GetStateImportance(m_stateID, (int)PartyCategories.PARTY_INDEPENDENT);

		IssueImportanceModifiers iM = World.g_World.GetIssueImportanceModifiersForState(GetStateID(), strIssue, true);

		if (iM != null)
		{
			for (int i = 0; i < (int)PartyCategories.NUM_PARTY_CATEGORIES; i++)
			{
				dataOut.fPercents[i] += iM.GetAdImportance(i);
				dataOut.fPercents[i] += iM.GetSpeechImportance(i);
				dataOut.fPercents[i] += iM.GetInterviewImportance(i);
				dataOut.fPercents[i] += iM.GetIdeologyModiferImportance(i);
				dataOut.fPercents[i] += iM.GetIssueModifierImportance(i);
				dataOut.fPercents[i] = Mathf.Clamp(dataOut.fPercents[i], -300.0f, 300.0f);
			}
		}

		return(true);
	}

	/// <summary>
	/// Scores each party as importance × position, so opposed positions give negative scores. When
	/// modified is true, each modifier adds its own importance × position. The ideology modifier
	/// uses the issue's base position instead, and the sum is clamped to ±300 per party. When
	/// modified is false, the raw products are returned unclamped.
	/// </summary>
	public bool GetIssueScore(string issueName, ref PollingData pollingData, bool modified = true)
	{
		//New method, which multiplies the state's importance value by the position this party has in teh state - combining all of the stuff in the ids
		CIssue issue = CMap.g_CMap.GetIssue(issueName);
		if (issue == null)
		{
			return(false);
		}

		//neater version; but also possibly needs to be kept in line with the GetIssueImportance thing
		if (pollingData == null)
		{
			pollingData = new PollingData();
		}

		pollingData[(int)PartyCategories.PARTY_DEMOCRAT] = issue.GetStateImportance(GetStateID(), (int)PartyCategories.PARTY_DEMOCRAT) * issue.GetStatePosition(GetStateID(), (int)PartyCategories.PARTY_DEMOCRAT);
		pollingData[(int)PartyCategories.PARTY_REPUBLICAN] = issue.GetStateImportance(GetStateID(), (int)PartyCategories.PARTY_REPUBLICAN) * issue.GetStatePosition(GetStateID(), (int)PartyCategories.PARTY_REPUBLICAN);
		pollingData[(int)PartyCategories.PARTY_INDEPENDENT] = issue.GetStateImportance(GetStateID(), (int)PartyCategories.PARTY_INDEPENDENT) * issue.GetStatePosition(GetStateID(), (int)PartyCategories.PARTY_INDEPENDENT);

		if (modified)
		{
			IssueImportanceModifiers iM = World.g_World.GetIssueImportanceModifiersForState(GetStateID(), issueName, true);
			
			if (iM != null)
			{
				for (int i = 0; i < (int)PartyCategories.NUM_PARTY_CATEGORIES; i++)
				{
					pollingData[i] += iM.GetAdImportance(i) * iM.GetAdPosition(i);
					pollingData[i] += iM.GetSpeechImportance(i) * iM.GetSpeechPosition(i);
					pollingData[i] += iM.GetInterviewImportance(i);												//Interview importance serves as the position here, since politicians who give interviews can't avoid saying what they believe
					pollingData[i] += iM.GetIdeologyModiferImportance(i) * issue.GetStatePosition(GetStateID(), i);
					pollingData[i] += iM.GetIssueModifierImportance(i) * iM.GetIssueModifierPosition(i);
					pollingData[i] = Mathf.Clamp(pollingData[i], -300.0f, 300.0f);
				}
			}
		}
		
		return(true);
	}

	public bool IsVoteDirty(int iPlayerID)
	{
		return(bVoteInfoDirty[iPlayerID]);
	}
	
	public void SetVoteInfoDirty(int iPlayerID)
	{
		bVoteInfoDirty[iPlayerID] = true;
	}
	
	public void ClearVoteInfoDirty(int iPlayerID)
	{
		bVoteInfoDirty[iPlayerID] = false;
	}

	public float GetPlayerEnthusiasm(int iPlayerID)
	{
		return World.g_World.GetPlayer(iPlayerID).GetEnthusiasmInState(GetStateID());
	}

	public int GetNumTimesFundraised (int intPlayerID)
	{
		return World.g_World.GetPlayer(intPlayerID).GetNumTimesFundraisedInState(GetStateID());
	}

	/// <summary>
	/// All six Adjust methods follow the same pattern. They fetch the modifier with the create flag
	/// false, apply the change, clear the cached issue order for this party and for PARTY_ALL, and
	/// set the dirty flag for both player slots. When no modifier exists, they only log a warning.
	/// </summary>
	public void AdjustIssueAdImportance(string issueID, int iPartyID, float fAdjustement)
	{
		// A missing modifier is logged and skipped, like the speech and issue-modifier versions.
		IssueImportanceModifiers issueMods = World.g_World.GetIssueImportanceModifiersForState(GetStateID(), issueID, false);
		if (issueMods == null)
		{
			Debug.Log("WARNING: AdjustIssueAdImportance() couldn't find a issue modifier for " + issueID + " in state "
				+ GetLongName());
			return;
		}
		issueMods.AdjustAdImportance(iPartyID, fAdjustement);
		// Clearing the cache here matters because the sorted set's order was computed from the old
		// scores and SortedSet does not re-sort itself.
		ReCalcImportantIssues(iPartyID);
		SetVoteInfoDirty(0);
		SetVoteInfoDirty(1);
	}

	public void AdjustIssueAdPosition(string issueID, int iPartyID, float fAdjustement)
	{
		IssueImportanceModifiers issueMods = World.g_World.GetIssueImportanceModifiersForState(GetStateID(), issueID, false);
		if (issueMods == null)
		{
			Debug.Log("WARNING: AdjustIssueAdPosition() couldn't find a issue modifier for " + issueID + " in state "
				+ GetLongName());
			return;
		}
		issueMods.AdjustAdPosition(iPartyID, fAdjustement);
		ReCalcImportantIssues(iPartyID);
		SetVoteInfoDirty(0);
		SetVoteInfoDirty(1);
	}

	public void AdjustIssueSpeechImportance(string issueID, int iPartyID, float fAdjustment)
	{
		IssueImportanceModifiers issueMods = World.g_World.GetIssueImportanceModifiersForState(
			GetStateID(), issueID, false);
		
		if (issueMods != null)
		{
			issueMods.AdjustSpeechImportance(iPartyID, fAdjustment);
			ReCalcImportantIssues(iPartyID);
			SetVoteInfoDirty(0);
			SetVoteInfoDirty(1);
		}
		else
		{
			Debug.Log("WARNING: AdjustIssueSpeechImportance() couldn't find a issue modifier for " + issueID + " in state "
				+ GetLongName());
		}
	}

	public void AdjustIssueSpeechPosition(string issueID, int iPartyID, float fAdjustement)
	{
		IssueImportanceModifiers issueMods = World.g_World.GetIssueImportanceModifiersForState(GetStateID(), issueID, false);
		if (issueMods != null)
		{
			issueMods.AdjustSpeechPosition(iPartyID, fAdjustement);
			ReCalcImportantIssues(iPartyID);
			SetVoteInfoDirty(0);
			SetVoteInfoDirty(1);
		}
		else
		{
			Debug.Log("WARNING: AdjustIssueSpeechPosition() couldn't find a issue modifier for " + issueID + " in state "
				+ GetLongName());
		}
	}
	
	public void AdjustIssueInterviewImportance(string issueID, int iPartyID, float fAdjustement)
	{
		IssueImportanceModifiers issueMods = World.g_World.GetIssueImportanceModifiersForState(GetStateID(), issueID, false);
		if (issueMods == null)
		{
			Debug.Log("WARNING: AdjustIssueInterviewImportance() couldn't find a issue modifier for " + issueID + " in state "
				+ GetLongName());
			return;
		}
		issueMods.AdjustInterviewImportance(iPartyID, fAdjustement);
		ReCalcImportantIssues(iPartyID);
		SetVoteInfoDirty(0);
		SetVoteInfoDirty(1);
	}
	
	public void AdjustIssueModifierPosition(string issueID, int iPartyID, float fAdjustement)
	{
		IssueImportanceModifiers issueMods = World.g_World.GetIssueImportanceModifiersForState(GetStateID(), issueID, false);
		if (issueMods != null)
		{
			issueMods.AdjustIssueModifierPosition(iPartyID, fAdjustement);
			ReCalcImportantIssues(iPartyID);
			SetVoteInfoDirty(0);
			SetVoteInfoDirty(1);
		}
		else
		{
			Debug.Log("WARNING: AdjustIssueModifierPosition() couldn't find a issue modifier for " + issueID + " in state "
				+ GetLongName());
		}
	}
	
	public void AdjustIssueModifierImportance(string issueID, int iPartyID, float fAdjustement)
	{
		IssueImportanceModifiers issueMods = World.g_World.GetIssueImportanceModifiersForState(GetStateID(), issueID, false);
		if (issueMods != null)
		{
			issueMods.AdjustIssueModifierImportance(iPartyID, fAdjustement);
			ReCalcImportantIssues(iPartyID);
			SetVoteInfoDirty(0);
			SetVoteInfoDirty(1);
		}
		else
		{
			Debug.Log("WARNING: AdjustIssueModifierImportance() couldn't find a issue modifier for " + issueID + " in state "
				+ GetLongName());
		}
	}

	public float GetOperativeAdjustments(int iPlayerID)
	{
		return World.g_World.GetOperativeAdjustment(iPlayerID, GetStateID());
	}
	
	public void SetOperativeAdjustments(int iPlayerID, float fAdjustment)
	{
		World.g_World.SetOperativeAdjustment(iPlayerID, GetStateID(), fAdjustment);
	}

	/// <summary>
	/// Returns the UID of an interview (if in this state) else an empty string.
	/// </summary>
	/// <returns>The interview.</returns>
	/// <param name="iPlayerID">The player ID.</param>
	public string GetInterview(int iPlayerID)
	{
		int iPartyID = World.g_World.GetPlayer(iPlayerID).GetPoliticalParty();
		string inID = CPMGamePieceManager.GetInterviewID(iPlayerID, GetStateID(), iPartyID);
		// The piece must both exist and report itself as an interview. An ID that matches some
		// other kind of piece still gives "".
		CPMGamePiece pieceTest = CPMGamePieceManager.g_GameObjectManager.GetPieceByUID(inID);
		if (pieceTest != null)
		{
			if (pieceTest.IsInterview())
			{
				return inID;
			}
		}
		return "";
	}

	/// <summary>
	/// If no town hall event is found, int.MaxValue is returned in place of a size. Otherwise the
	/// result is the event's ideology points.
	/// </summary>
	public int GetTownHallSize()
	{
		TownHallEvent townHallEvent = World.g_World.FindTownHallEvent(GetStateID(), int.MaxValue);
		if (townHallEvent == null) return int.MaxValue;

		return townHallEvent.GetIdeologyPointsGained();
	}
}

/// <summary>
/// XML-deserialized static data for one state, shared by every CState with the same ID. Fields
/// marked XmlIgnore, including the image name and the issue cache, are not read from the file and
/// start with their constructor values.
/// </summary>
[XmlRootAttribute("StateInfo")]
[Serializable]
	public class CStateInfo
	{
		[XmlIgnore]
		[HideInInspector]
		public string m_filename;

		[XmlElement("UID")]
		public int m_uid;

		[XmlElement("Name")]
		public string m_strName;

		[XmlElement("ShortName")]
		public string m_strShortName;

		[XmlElement("StrategyDefaultLeft")]
		public bool m_strategyDefaultLeft;

		[XmlElement("StrategyDefaultRight")]
		public bool m_strategyDefaultRight;

		[XmlElement("Wealth")]
		public int m_ulWealth;					//wealth of state based on their income

		[XmlElement("VotingPop")]
		public int m_ulVotingPop;				//number of voters in state

		[XmlElement("ElecVotes")]
		public int m_ulElecVotes;				//number of electoral votes in state

		[XmlArray("GenderData")]
		[XmlArrayItem("Gender")]
		public List<CDataWithIdentifier> m_aulGenderPercents;

		[XmlArray("RaceData")]
		[XmlArrayItem("Race")]
		public List<CDataWithIdentifier> m_aulRacePercents;

		[XmlArray("AgeData")]
		[XmlArrayItem("Age")]
		public List<CDataWithIdentifier> m_aulAgePercents;

		[XmlArray("IncomeData")]
		[XmlArrayItem("Income")]
		public List<CDataWithIdentifier> m_aulIncomePercents;

		[XmlArray("PartyData")]
		[XmlArrayItem("Party")]
		public List<CDataWithIdentifier> m_aulPartyPercents;

		[XmlArray("ViewData")]
		[XmlArrayItem("View")]
		public List<CDataWithIdentifier> m_aulViewsPercents;

		[XmlIgnore]
		public string m_strImage;

		[XmlArray("AdjacentStates")]
		[XmlArrayItem("AdjState")]
		public List<int> m_aulAdjacentStates;			//list of states adjacent to this state

		/// <summary>
		/// There is one slot per party category plus one more, indexed by party ID and by
		/// PARTY_ALL. A null slot means the set must be rebuilt on the next GetImportantIssues
		/// call.
		/// </summary>
		[XmlIgnore]
		public List<SortedSet<CIssue>> m_aImportantIssues;		//ordered list of important issues (issues that favor the commonly held party)

		public CStateInfo()
		{
			m_strName = "";
			m_strShortName = "";
			m_strImage = "";
			m_aulGenderPercents = new List<CDataWithIdentifier>();
			m_aulRacePercents = new List<CDataWithIdentifier>();
			m_aulAgePercents = new List<CDataWithIdentifier>();
			m_aulIncomePercents = new List<CDataWithIdentifier>();
			m_aulPartyPercents = new List<CDataWithIdentifier>();
			m_aulViewsPercents = new List<CDataWithIdentifier>();
			m_aulAdjacentStates = new List<int>();
			m_aImportantIssues = new List<SortedSet<CIssue>>();
			// Slots are added as null so they can be indexed directly. Sets are built lazily on
			// first request.
			for (int i = 0; i < (int)PartyCategories.NUM_PARTY_CATEGORIES + 1; i++)
			{
				m_aImportantIssues.Add(null);
			}
		}

		/// <summary>
		/// Clears the chosen party's cache and the PARTY_ALL cache, because the combined ranking
		/// also depends on every party's scores.
		/// </summary>
		public void ReCalcImportantIssues(int partyID)
		{
			m_aImportantIssues[partyID] = null;
			m_aImportantIssues[(int)PartyCategories.PARTY_ALL] = null;
		}

		/// <summary>
		/// Sums every race percentage except the single largest and returns it as a fraction. For
		/// example, [20, 70, 10] gives 20 + 10 = 30, or 0.3. A value that only equals the current
		/// maximum is counted as minority. An empty list gives 0.
		/// </summary>
		public float GetMinorityPercent()
		{
			float total = 0.0f;
			float maxVal = 0.0f;
			foreach (CDataWithIdentifier race in m_aulRacePercents)
			{
				if (race.m_data > maxVal)
				{
					total += maxVal;
					maxVal = race.m_data;
				}
				else
				{
					total += race.m_data;
				}
			}
			return total / 100.0f;
		}
	}

	public class IssueImportanceCompare : IComparer<CIssue> 
	{
		int iStateID;
		int iPartyID;

		public IssueImportanceCompare(int iStateIDIn, int iPartyIDIn)
		{
			iStateID = iStateIDIn;
			iPartyID = iPartyIDIn;
		}

		/// <summary>
		/// Scores both issues for the stored state through GetIssueScore with modifiers, on every
		/// comparison. PARTY_ALL compares totals across parties. Otherwise it compares the single
		/// party's slot.
		/// </summary>
		public int Compare(CIssue x, CIssue y) 
		{
			CState stateTest = CMap.g_CMap.GetState(iStateID);
			PollingData dataX = new PollingData();
			PollingData dataY = new PollingData();

			stateTest.GetIssueScore(x.GetTag(), ref dataX, true);
			stateTest.GetIssueScore(y.GetTag(), ref dataY, true);

			float xVal, yVal;
			if (iPartyID == (int)PartyCategories.PARTY_ALL)
			{
				xVal = dataX.GetTotalValue(true);
				yVal = dataY.GetTotalValue(true);
			}
			else
			{
				xVal = dataX[iPartyID];
				yVal = dataY[iPartyID];
			}

			if (xVal == yVal) 
			{
				// Equal scores fall back to the issue tag, so distinct issues never compare as
				// equal and SortedSet keeps both.
				return string.Compare(x.GetTag(), y.GetTag());
			}
			// The operands are reversed so that higher scores sort first. For example, scores 80
			// and 30 put the 80 issue ahead.
			return yVal.CompareTo(xVal);
		}
	}
