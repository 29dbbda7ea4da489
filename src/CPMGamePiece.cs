/*
 * Drives a single board piece. It stores the piece's state, type and uid, and classifies the piece
 * by comparing its type number against library type values and ranges. From that type it resolves
 * the piece's party, owning player, name and description through the global world and localization
 * lookups. It also animates the piece's scale. SetScale records a start and target scale, and each
 * Update frame eases toward the target over a fixed 0.1 s. Start must run first, because every
 * target is a multiple of the scale captured there.
 */
using UnityEngine;
using UnityEngine.UI;

public class CPMGamePiece : MonoBehaviour {
  public int m_iStateID;
  public int m_iObjectType;
	public string m_uid;
	private bool m_bMoving = false;
  /// <summary>
  /// Starting the timer at the full duration means Update sees no animation in progress until
  /// SetScale resets it to zero.
  /// </summary>
  private float m_fCurrentScaleTime = c_fScaleTime;
	/// <summary>
	/// Multiplier of startingScale for the current target. SetScale compares against it to skip
	/// redundant restarts.
	/// </summary>
	public float m_fScaleAmount = 0.0f;
  private const float c_fScaleTime = 0.1f;
	private Vector3 startingScale;
  private Vector3 scaleAtAnimationStart;
  private Vector3 scaleAtAnimationEnd;

	private void Start () {
		// Captures the prefab or scene scale as the base that all later scale multipliers apply
		// to.
		startingScale = gameObject.transform.localScale;
    m_fScaleAmount = 1.0f;
    m_fCurrentScaleTime = c_fScaleTime;
    scaleAtAnimationEnd = startingScale * m_fScaleAmount;
    scaleAtAnimationStart = startingScale * m_fScaleAmount;
	}


  private void Update(){
    // Runs only while an animation is in progress. The timer is clamped to c_fScaleTime, so the
    // last frame lands exactly on the target and later frames skip this block.
    if(m_fCurrentScaleTime < c_fScaleTime) {
      m_fCurrentScaleTime = Mathf.Min(m_fCurrentScaleTime + Time.deltaTime, c_fScaleTime);
      // A sine ease-out makes early frames move fastest. At 0.05 s, t = 0.5 and sin(π/4) ≈ 0.707,
      // so the piece is already about 71% of the way from start to end scale.
      gameObject.transform.localScale = Vector3.Lerp(scaleAtAnimationStart, scaleAtAnimationEnd, Mathf.Sin((m_fCurrentScaleTime/c_fScaleTime) * (Mathf.PI / 2.0f)));
    }
  }

	/// <summary>
	/// Copies only the identity fields (state, type, uid). Moving and scale state remain those of
	/// this piece.
	/// </summary>
	public void CopyData(CPMGamePiece pieceToCopy){
    m_iStateID = pieceToCopy.m_iStateID;
    m_iObjectType = pieceToCopy.m_iObjectType;
    m_uid = pieceToCopy.m_uid;
	}

	/// <summary>
	/// Select and SelectNoSound both hand this piece to the shared manager and differ only in the
	/// boolean they pass.
	/// </summary>
	public void Select(){
		CPMGamePieceManager.g_GameObjectManager.SelectObject(this, true);
	}

	public void SelectNoSound(){
		CPMGamePieceManager.g_GameObjectManager.SelectObject(this, false);
	}
	/// <summary>
	/// Branch order matters here. The two OPERATIVE_MATE types are tested before IsOperative, so
	/// they return a running mate's full name rather than the generic operative label. BLUE maps to
	/// the right party and RED to the left.
	/// </summary>
	public string GetDisplayName(){
		if (m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_CANDIDATE_RIGHT) {
			return World.g_World.GetPlayerFromParty(PartyCategories.PARTY_RIGHT).GetCandidate().CalcFullname();
		} else if (m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_CANDIDATE_LEFT) {
			return World.g_World.GetPlayerFromParty(PartyCategories.PARTY_LEFT).GetCandidate().CalcFullname();
		} else if (m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_OPERATIVE_MATE_BLUE) {
			return World.g_World.GetPlayerFromParty(PartyCategories.PARTY_RIGHT).GetRunningMate().CalcFullname();
		} else if (m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_OPERATIVE_MATE_RED) {
			return World.g_World.GetPlayerFromParty(PartyCategories.PARTY_LEFT).GetRunningMate().CalcFullname();
		} 
		else if (IsAd()) {
			return Localization.GetString("Common", "Advertisement");
		} else if (IsHQ()) {
			return Localization.GetString("Common", "CampaignHQ");
		} else if (IsActivist()) {
			// Activists are looked up by uid. If no record matches, the method falls through to an
			// empty string instead of a name.
			CPoliticalActivist pA = World.g_World.GetActivist(this.m_uid);
			if(pA != null){
				return pA.m_strName;
			}
		} else if (IsOperative()) {
			return Localization.GetString("Asset", "PoliticalOperative");
		}
    return string.Empty;
	}

	/// <summary>
	/// Mirrors GetDisplayName's branch order but returns description text. Candidate and mate types
	/// read the player's stored description instead of localized strings.
	/// </summary>
	public string GetLongDescription(){
		if (m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_CANDIDATE_RIGHT) {
			return World.g_World.GetPlayerFromParty(PartyCategories.PARTY_RIGHT).GetCandidate().m_description;
		} else if (m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_CANDIDATE_LEFT) {
			return World.g_World.GetPlayerFromParty(PartyCategories.PARTY_LEFT).GetCandidate().m_description;
		} else if (m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_OPERATIVE_MATE_BLUE) {
			return World.g_World.GetPlayerFromParty(PartyCategories.PARTY_RIGHT).GetRunningMate().m_description;
		} else if (m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_OPERATIVE_MATE_RED) {
			return World.g_World.GetPlayerFromParty(PartyCategories.PARTY_LEFT).GetRunningMate().m_description;
		}		
		else if (IsAd()) {
			return Localization.GetString("Common", "Advertisement");
		} else if (IsHQ()) {
      // Only the campaign HQ levels have bonus text. Any other type inside the IsHQ range, which
      // extends to the fundraising HQ types, gets an empty string.
      if(m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_BUILDING_CAMPAIGN_HQ_LEVEL1_RIGHT || m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_BUILDING_CAMPAIGN_HQ_LEVEL1_LEFT)
        return Localization.GetString("BuildHeadquartersWnd", "HQL1Bonus");
      if (m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_BUILDING_CAMPAIGN_HQ_LEVEL2_RIGHT || m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_BUILDING_CAMPAIGN_HQ_LEVEL2_LEFT)
        return Localization.GetString("BuildHeadquartersWnd", "HQL2Bonus");
      if (m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_BUILDING_CAMPAIGN_HQ_LEVEL3_RIGHT || m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_BUILDING_CAMPAIGN_HQ_LEVEL3_LEFT)
        return Localization.GetString("BuildHeadquartersWnd", "HQL3Bonus");
      return "";
		}	else if (IsActivist()) {
			CPoliticalActivist pA = World.g_World.GetActivist(this.m_uid);
			if(pA != null){
				return pA.GetLongDescription();
			}
		} else if (IsOperative()) {
			return Localization.GetString("Asset", "OperativeEffect");
		}

    return string.Empty;
	}

	public bool IsAd(){
		// IsAd, IsHQ, IsUnknownActivist and IsActivist are inclusive range checks. They depend on
		// the library's enum keeping those types contiguous, so inserting or reordering enum
		// values changes what they match.
		return m_iObjectType >= (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_NATIONAL_POLLS && m_iObjectType <= (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_NPOLLS_STATEPOLLS;
	}

	public bool IsHQ(){
    return m_iObjectType >= (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_BUILDING_CAMPAIGN_HQ_LEVEL1_RIGHT && m_iObjectType <= (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_BUILDING_FUNDRAISING_HQ_LEVEL3_RIGHT;
	}

	public bool IsCandidate(){
		// Counts the plain MATE_RED and MATE_BLUE types as candidates. These are distinct from the
		// OPERATIVE_MATE types tested in IsOperative.
		return m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_CANDIDATE_RIGHT
		    || m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_CANDIDATE_LEFT
		    || m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_MATE_RED
		    || m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_MATE_BLUE;
	}

	public bool IsOperative(){
		return false 
		    || m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_OPERATIVE_CANDIDATE_RIGHT 
		    || m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_OPERATIVE_CANDIDATE_LEFT 
		    || m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_OPERATIVE_MATE_BLUE 
		    || m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_OPERATIVE_MATE_RED 
		    || m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_OPERATIVE_MATE_INDEPENDENT 
        || m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_OPERATIVE_MATE_MYSTERY_BAG
        ;
	}

	public bool IsRunningMate() {
		// Every type matched here is also matched by IsOperative, so a running mate always counts
		// as an operative too.
		return false 
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_OPERATIVE_MATE_BLUE 
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_OPERATIVE_MATE_RED 
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_OPERATIVE_MATE_INDEPENDENT 
        || m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_OPERATIVE_MATE_MYSTERY_BAG
        ;
	}

	public bool IsUnknownActivist(){
		return m_iObjectType >= (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_PROTESTER && m_iObjectType <= (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_MESSAGE_INTERN;
	}

  public bool IsActivist(){
    return m_iObjectType >= (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_FIRST_ACTIVIST && m_iObjectType <= (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_LAST_ACTIVIST;
   }

  public bool IsInterview(){
		return m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_INTERVIEW_ONLY_LEFT
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_INTERVIEW_ONLY_RIGHT;
	}

  public bool IsTransportation() {
    return m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_BUILDING_TRANSPORTATION_LEFT
      || m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_BUILDING_TRANSPORTATION_RIGHT;
  }

  public bool IsTownHall(){
    return m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_BUILDING_TOWN_HALL_LEFT
      || m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_BUILDING_TOWN_HALL_RIGHT;
   }

	public bool IsPoliticalOpportunity() {
		return m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_GENERIC_OPPORTUNITY
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_SPECIFIC_OPPORTUNITY_STATEWIDE
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_SPECIFIC_OPPORTUNITY_COUNTYWIDE;
	}
	
	/// <summary>
	/// The moving flag is only set and cleared by callers through SetMoving and ClearMoving.
	/// Nothing else in this class reads or changes it.
	/// </summary>
	public bool IsMoving() {
		return m_bMoving;
	}

	public void SetMoving() {
		m_bMoving = true;
	}

	public void ClearMoving() {
		m_bMoving = false;
	}
	
	/// <summary>
	/// True when this piece is a candidate owned by the local player.
  /// </summary>
  public bool IsLocalCandidate()
  {
    // Ownership comes from GetPlayerOwner, so it follows the party mapping in GetParty rather than
    // the candidate's own data.
    if (GetPlayerOwner().IsLocalPlayer() == false)
      return false;

    return IsCandidate();
  }

	public PartyCategories GetParty() {
		// Political opportunities are tested first, so they are independent even if a type were
		// also in the list below.
		if (IsPoliticalOpportunity()) {
			return PartyCategories.PARTY_INDEPENDENT;
		}
		else if(m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_CANDIDATE_RIGHT
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_MATE_RED
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_NATIONAL_POLLS
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_NPOLLS_EMAILBOTS
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_NPOLLS_PHONEBANKS
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_BUILDING_CAMPAIGN_HQ_LEVEL1_RIGHT
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_BUILDING_CAMPAIGN_HQ_LEVEL2_RIGHT
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_BUILDING_CAMPAIGN_HQ_LEVEL3_RIGHT	
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_OPERATIVE_CANDIDATE_RIGHT
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_OPERATIVE_MATE_BLUE
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_OPERATIVE_MATE_INDEPENDENT
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_ACTIVIST_ORGANIZER
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_FIRST_TIME_ORGANIZER
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_ACTIVIST_CANVASSER
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_ACTIVIST_ENERGIZER
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_ACTIVIST_PHONEBANKER
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_INTERVIEW_ONLY_RIGHT
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_BUILDING_TRANSPORTATION_LEFT
			|| m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_BUILDING_TOWN_HALL_LEFT
			){
			return PartyCategories.PARTY_RIGHT;
		}
		return PartyCategories.PARTY_LEFT;
	}

	public CPlayerInfo GetPlayerOwner()
	{
		// Returns null when no world exists, so callers must handle a missing owner.
		if (World.g_World == null)
			return null;
		return World.g_World.GetPlayerFromParty (GetParty ());
	}

  public CCandidateInfo GetCandidate() {
    // Resolves only the two candidate types. Mates and all other pieces return null, even though
    // IsCandidate also accepts the MATE types.
    if (m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_CANDIDATE_RIGHT) {
      return World.g_World.GetPlayerFromParty(PartyCategories.PARTY_RIGHT).GetCandidate();
    } else if (m_iObjectType == (int)CPMGamePieceLibrary.BaseObjectTypes.OBJECT_CANDIDATE_LEFT) {
			return World.g_World.GetPlayerFromParty(PartyCategories.PARTY_LEFT).GetCandidate();
		}
    return null;
  }

  public void SetScale(float scaleAmount) {
    // A request for the amount already set is ignored, so calling this every frame does not
    // restart the animation.
    if(scaleAmount != m_fScaleAmount) {
      m_fScaleAmount = scaleAmount;
      m_fCurrentScaleTime = 0.0f;
      // The animation starts from the current on-screen scale, so changing the target
      // mid-animation continues smoothly without a jump. For example, with startingScale (1,1,1),
      // SetScale(1.5) animates toward (1.5,1.5,1.5).
      scaleAtAnimationStart = gameObject.transform.localScale;
      scaleAtAnimationEnd = startingScale * m_fScaleAmount;
    }
  }

  public void ResetScale() {
    m_fScaleAmount = 1.0f;
    // Snaps immediately to the base scale, and setting the timer to full duration stops any
    // animation that is running.
    gameObject.transform.localScale = startingScale * m_fScaleAmount;
    m_fCurrentScaleTime = c_fScaleTime;
  }

  public void ResetStartingScale() {
    // Rebases the multiplier on whatever scale the piece has now. m_fScaleAmount is left
    // unchanged, so a following SetScale with that same amount is ignored, and later targets
    // multiply this new base.
    startingScale = gameObject.transform.localScale;
  }
}
