/*
 * Holds one player's campaign state: candidate and running mate, money, political capital, PR
 * clout, ideology points, stamina, headquarters and operative counts, issue stances and per-state
 * data. Construction needs CMap.g_CMap, and several adjusters call IsLocalPlayer, which needs
 * World.g_World. Issue stances are seeded from the candidate in SetCandidate and changed by
 * AdjustPoliticalPosition and ApplyGameModifier. They are read through GetPoliticalScore, which
 * caches each result until SetPoliticalScoreDirty clears the cache. PerformEndTurnLogic banks
 * unused stamina, adds headquarters-based capital and clout, refreshes the expense and income
 * totals, and resets per-turn counters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class CPlayerInfo
{
	/// <summary>
	/// A null candidate is tolerated: SetCandidate ignores it, so money stays 0, stamina stays 0
	/// and the party stays int.MaxValue.
	/// </summary>
	public CPlayerInfo(int playerIDIn, CCandidateInfo candidate, CCandidateInfo runningMate, int iPlayerTypeIn)
	{
		m_lOperativesHired = new List<int>();
		m_lIdeologiesPurchased = new List<string>();
		m_mapPoliticalScore = new Dictionary<string, float>();
		m_mapIssueStance = new Dictionary<string, IssueStanceData>();
		// The array is sized from the map's state count, and its entries stay null until
		// GetPlayerStateDataForState creates them on first use.
		m_playerDataPerState = new PlayerStateData[CMap.g_CMap.GetNumStates()];

		m_iPlayerScore = 0;
		m_iVictoryCondition = 0;

		//Defaults
		m_iPlayerType = int.MaxValue;
		m_iPoliticalParty = int.MaxValue;
		m_iElectoralVotes = 0;
		m_lPoliticalCapital = 0;
		m_lPRClout = 0;
		m_lIdeologyPoints = 0;
		m_iBaseOperativeCost = 100;
		m_iOperativesHiredThisTurn = 0;

		SetCandidate(candidate);
		SetRunningMate(runningMate);
		SetPlayerType(iPlayerTypeIn);
		SetID(playerIDIn);//Set the ID last, since the type may effect it

		if (candidate != null)
		{
			SetPoliticalParty(candidate.m_politicalParty);
		}

		// Starting money is set only when both a candidate and World.g_World exist. The
		// candidate's m_startingMoney is cast to StartingMoneyValue, and its name is parsed as
		// StartingMoneyDollarValue. A matching name gives that member's numeric value; a name with
		// no match falls back to m_money. An unnamed value prints as digits, which TryParse also
		// accepts as a raw number. fCandidateBonus is 1, so the rounding leaves the amount
		// unchanged.
		int lMoney = 0;
		float fCandidateBonus = 1.0f;
		if (GetCandidate() != null)
		{
			if (World.g_World != null)
			{
				StartingMoneyValue lookupEnum = (StartingMoneyValue)GetCandidate().m_startingMoney;
				StartingMoneyDollarValue outVal;

				//Check for a valid custom value
				bool success = Enum.TryParse(lookupEnum.ToString(), out outVal);
				if (success == true)
				{
					lMoney += Mathf.RoundToInt((int)outVal * fCandidateBonus);
				}
				else
				{
					lMoney += Mathf.RoundToInt(GetCandidate().m_money * fCandidateBonus);
				}
			}
		}

		//Reset the candidate's current state to their home state.
		if (GetCandidate() != null)
		{
			GetCandidate().m_iCurrentState = GetCandidate().m_homeState;
		}

		// SetMoney is used instead of AdjustMoney, so the opening balance is not counted in
		// m_lMoneyEarned and no UI refresh is requested.
		SetMoney(lMoney);

		//Havent banked any stamina to start with.
		m_iBankedStaminaTowardsMaxStamina = 0;
		m_iBankedStaminaTowardsCapital = 0;

		//Calc expenses before income.
		m_lCurExpenses = 0;
		m_lCurIncome = 0;
		m_lPoliticalCapitalSpent = 0;
		m_lPRCloutSpent = 0;
		m_lMoneyEarned = 0;
		m_lMoneySpent = 0;

		//Construct an HQ level list.
		m_lNumHeadquarters = new List<int>();
		for (int i = 0; i < 10; i++)
		{
			m_lNumHeadquarters.Add(0);
		}

		// This replaces the list created above with six zero counts indexed by operative type;
		// type indexes outside 0–5 throw in the operative methods.
		m_lOperativesHired = new List<int>();
		for (int i = 0; i < 6; i++)
		{
			m_lOperativesHired.Add(0);
		}

		if (GetCandidate() != null)
		{
			// Stamina starts full. Without a candidate it stays at the default 0.
			m_iCurrentStamina = GetMaxStamina();
		}
	}

	public void SetPlayerAIController( CompPlayer aiController )
	{
		playerAI = aiController;
	}

	public CompPlayer GetPlayerAIController()
	{
		return playerAI;
	}

	public void SetPlayerName(string szName)
	{
		m_strPlayerName = szName;
	}

	public string GetPlayerName()
	{
		return m_strPlayerName;
	}

	public void SetID(int ulIDIn)
	{
		m_iID = ulIDIn;
	}

	public int GetID()
	{
		return m_iID;
	}

	/// <summary>
	/// Needs World.g_World, so every adjuster that calls this also needs a world.
	/// </summary>
	public bool IsLocalPlayer()
	{
		return (GetID() == World.g_World.GetCurrentPlayerID());
	}

	public void SetPlayerScore(int ulScore)
	{
		m_iPlayerScore = ulScore;
	}

	public int GetPlayerScore()
	{
		return m_iPlayerScore;
	}

	public void SetVictoryCondition(int ulVictoryCondition)
	{
		m_iVictoryCondition = ulVictoryCondition;
	}

	public int GetVictoryCondition()
	{
		return m_iVictoryCondition;
	}

	/**
	 * Increment the number of turns the player's running mate has been active to see if their stamina has recharged.
	 */
	public void IncrementRunningMateMoves()
	{
		m_runningMateMovesTaken = m_runningMateMovesTaken + 1;
	}

	/**
	 * Reset the count of turns the player's running mate has gone this week.
	 */
	public void ClearRunningMateMoves()
	{
		m_runningMateMovesTaken = 0;
	}

	/**
	 * Get the number of turns the player's running mate has gone this week.
	 */
	public int GetNumRunningMateTurnsTaken()
	{
		return m_runningMateMovesTaken;
	}

	/**
	 * Performs the end of turn logic for the player.
	 */
	public void PerformEndTurnLogic()
	{
		// The stamina left unspent at the end of the turn is the amount banked into both counters
		// below.
		int iStaminaGained = GetCurrentStamina();
		int iMaxStamina = m_pCandidate.m_stamina;

		// Maximum stamina grows by 1 once the bank reaches four times the current maximum, and
		// growth stops at 14. Example: with max 5 and 3 left each turn, the bank reaches 21 ≥ 20
		// after seven turns, max becomes 6, and the bank resets to 0, discarding the extra 1.
		if (iMaxStamina < 14)
		{
			m_iBankedStaminaTowardsMaxStamina += iStaminaGained;
			if (m_iBankedStaminaTowardsMaxStamina >= iMaxStamina * 4)
			{
				m_iBankedStaminaTowardsMaxStamina = 0;
				m_pCandidate.m_stamina = Mathf.Min(14, iMaxStamina + 1);
			}
		}

		// Every 3 banked stamina gives 1 political capital. The bank resets to 0 instead of
		// subtracting, so leftover 5 gives 1 capital and loses the other 2.
		m_iBankedStaminaTowardsCapital += iStaminaGained;
		if(m_iBankedStaminaTowardsCapital >= BANKEDSTAMINA_PER_POLITICAL_CAPITAL_INC)
		{
			m_iBankedStaminaTowardsCapital = 0;
			//Get 1 Political Capital
			AdjustPoliticalCapital(1);
		}

		//Reset stamina.
		m_iCurrentStamina = GetMaxStamina();

		//Calc expenses before income.
		CalculatePoliticalCapitalIncome();
        // The capital and clout incomes are added to the balances at once, while CalcCurExpenses
        // and CalcCurIncome only refresh stored totals and leave money untouched.
        CalculatePRCloutIncome();
        CalcCurExpenses();
        CalcCurIncome();

		//Reset Operative Hire price
		m_iOperativesHiredThisTurn = 0;

		ClearRunningMateMoves();
	}

	/// <summary>
	/// Null is ignored and the previous candidate is kept. Otherwise the stance map is rebuilt from
	/// scratch, discarding all earlier national and state adjustments.
	/// </summary>
	public void SetCandidate(CCandidateInfo pCandidateIn)
	{
		if (pCandidateIn == null)
		{
			return;
		}

		m_pCandidate = pCandidateIn;

		// Each issue's national value starts as the candidate's own stance for that issue.
		m_mapIssueStance = new Dictionary<string, IssueStanceData>();
		foreach (KeyValuePair<string, int> pair in m_pCandidate.m_issueStanceMap)
		{
			m_mapIssueStance.Add(pair.Key, new IssueStanceData());
			m_mapIssueStance[pair.Key].fNational = (float)pair.Value;
		}

		//Now setup the additions from the issues
		if (World.g_World != null && m_pCandidate != null)
		{
			foreach (KeyValuePair<string, IssueStanceData> pair in m_mapIssueStance)
			{
				string szIssueTag = pair.Key;

				CIssue pIssue = CMap.g_CMap.GetIssue(szIssueTag);

				if (pIssue != null)
				{
					if (pIssue.IsPeronal() == false)
					{
						// For non-personal issues found on the map, the party default is added as
						// importance × position, with position clamped to ±10. Example: stance 3,
						// importance 2, position -4 gives 3 + (-8) = -5. This step runs only when
						// World.g_World exists.
						float fAverageCandidatePositionForIssue = Mathf.Clamp(pIssue.GetDefaultPosition(m_pCandidate.m_politicalParty), -10, 10);
						float fGenericImportanceForIssue = pIssue.GetDefaultImportance(m_pCandidate.m_politicalParty);

						m_mapIssueStance[szIssueTag].fNational += fGenericImportanceForIssue * fAverageCandidatePositionForIssue;
					}
				}
			}
		}

		if (World.g_World != null)
		{
			World.g_World.SetStateVotesDirty(); //the player changed, we need to reperform all the state appoval calcs.
		}

		// Cached scores depend on the stance map just rebuilt, so the cache must be cleared.
		SetPoliticalScoreDirty();

		m_pCandidate = pCandidateIn;
	}

	public void SetRunningMate(CCandidateInfo pRunningMateIn)
	{
		m_pRunningMate = pRunningMateIn;
	}

	public CCandidateInfo GetCandidate()
	{
		return m_pCandidate;
	}

	public CCandidateInfo GetRunningMate()
	{
		return m_pRunningMate;
	}

	public void SetCandidatePieceUID(string strUIDIn)
	{
		m_strCandidateObjectUID = strUIDIn;
	}

	public void SetRunningMatePieceUID(string strUIDIn)
	{
		m_strRunningMateObjectUID = strUIDIn;
	}

	public string GetCandidatePieceUID()
	{
		return m_strCandidateObjectUID;
	}

	public string GetRunningMatePieceUID()
	{
		return m_strRunningMateObjectUID;
	}

	/// <summary>
	/// Reads from the candidate, so a candidate must be set.
	/// </summary>
	public int GetCurrentState()
	{
		return m_pCandidate.m_iCurrentState;
	}

	public int GetCurrentStamina()
	{
		return m_iCurrentStamina;
	}

	/// <summary>
	/// The state argument does not affect the result; this is a plain comparison with current
	/// stamina.
	/// </summary>
	public bool HasEnoughStamina(int lValueIn,
								 int ulStateID  = int.MaxValue)
	{
		return (lValueIn <= GetCurrentStamina());
	}

	/// <summary>
	/// Returns the cost unchanged, whatever state is passed.
	/// </summary>
	public int GetAdjustedStaminaCost(int lValueIn,
		                              int ulStateID = int.MaxValue)
	{
		//Adjust the cost
		return lValueIn;
	}

	/// <summary>
	/// This is the candidate's m_stamina, which PerformEndTurnLogic and the ADJUST_STAMINA modifier
	/// raise or lower.
	/// </summary>
	public int GetMaxStamina()
	{
		return GetCandidate().m_stamina;
	}

	/// <summary>
	/// The change is not bounded, so current stamina can go negative or exceed the maximum. The
	/// return value only reports whether a candidate is set; the change is applied either way.
	/// </summary>
	public bool AdjustStamina(int lValueIn)
	{
		if (IsLocalPlayer() == true)
		{
			MainGameWnd.SetLocalPlayerInfoDirty();
		}

		m_iCurrentStamina += lValueIn;
		return (m_pCandidate != null);
	}

	public bool SetStamina(int lValueIn)
	{
		if (IsLocalPlayer() == true)
		{
			MainGameWnd.SetLocalPlayerInfoDirty();
		}

		m_iCurrentStamina = lValueIn;
		return (m_pCandidate != null);
	}

	/// <summary>
	/// A state of int.MaxValue means the effect is national. Null modifiers are ignored.
	/// </summary>
	public void ApplyGameModifier(CModifier pMod,
								  int state = int.MaxValue)
	{
		if (pMod == null)
		{
			return;
		}

		ModifierType eType = pMod.GetModifierType();

		switch (eType)
		{
			case (ModifierType.ADJUST_TREASURY):
				{
					// A value of 0 means a proportional change of |money| × multiplier, truncated.
					// Example: money -200 with multiplier 0.5 adds 100, so the sign comes only
					// from the multiplier. Any other value is added as a flat amount.
					int lTreasuryHolder = (int)pMod.GetValue();
					if (lTreasuryHolder == 0)
					{
						int lTreasuryValue = (int)(System.Math.Abs(GetMoney()) * pMod.GetMultiplier());
						AdjustMoney(lTreasuryValue);
					}
					else
					{
						AdjustMoney(lTreasuryHolder);
					}
				}
				break;
			case (ModifierType.ADJUST_PLAYER_STAT):
				{
					// The string names the issue or stat, and the value is added to that state's
					// modifier or to the national value.
					AdjustPoliticalPosition(pMod.GetStringValue(), state, pMod.GetValue());
				}
				break;
			case (ModifierType.ADJUST_ISSUE_SCORE):
				{
					// With a tag and value 0, the change is the current stance (including the
					// state modifier when a state is given) × multiplier. Example: stance 20 and
					// multiplier 0.1 add 2. With no tag, every issue not starting with "_" has its
					// national value changed directly. That path skips AdjustPoliticalPosition's
					// ±100 clamp and the per-state recalculation.
					int lValueHolder = (int)pMod.GetValue();
					if (pMod.GetStringValue() != null && pMod.GetStringValue() != "")
					{
						if(lValueHolder == (int)0)
						{
							float fValue = GetIssueStance(pMod.GetStringValue(), state) * pMod.GetMultiplier();
							AdjustPoliticalPosition(pMod.GetStringValue(), state, fValue);
						}
						else
						{ 
							AdjustPoliticalPosition(pMod.GetStringValue(), state, pMod.GetValue());
						}
					}
					else
					{
						foreach (KeyValuePair<string, IssueStanceData> pair in m_mapIssueStance)
						{
							if (!pair.Key.StartsWith("_"))
							{
								if(lValueHolder == (int)0)
								{
									pair.Value.fNational = pair.Value.fNational + pair.Value.fNational * pMod.GetMultiplier();
								}
								else
								{
									pair.Value.fNational = pair.Value.fNational + pMod.GetValue();
								}
							}
						}
					}

					SetPoliticalScoreDirty();
				}
				break;
			case (ModifierType.ADJUST_STAMINA):
				{
					int lValueHolder = (int) pMod.GetValue();

					// This changes maximum stamina permanently, clamped to 0–14. Current stamina
					// picks it up at the next end-of-turn reset.
					int lStamina = GetCandidate().m_stamina + lValueHolder;
					GetCandidate().m_stamina = Mathf.Clamp(lStamina, 0, 14);
				}
				break;
			case (ModifierType.ADJUST_STAMINA_TEMPORARY):
				{
					// Only current stamina changes, with no clamp.
					AdjustStamina((int)pMod.GetValue());
				}
				break;
			case (ModifierType.ADJUST_FUND_RAISING):
				{
					int iValueHolder = (int) pMod.GetValue();

					int iFundraisingAbility = GetCandidate().m_fundraisingAbility + iValueHolder;
					GetCandidate().m_fundraisingAbility = Mathf.Clamp(iFundraisingAbility, 0, 10);
				}
				break;
			case (ModifierType.ADJUST_CREDIBILITY):
				{
					int iValueHolder = (int) pMod.GetValue();

					// The lower bound keeps credibility at least 1 after the change. Example:
					// credibility 5 and modifier -10 give a minimum of -4, so credibility becomes
					// 1.
					int iMinValue = 1 - (int)GetIssueStance("_CREDIBILITY", state);
					if (iValueHolder < iMinValue)
						iValueHolder = iMinValue;

					AdjustPoliticalPosition("_CREDIBILITY", state, iValueHolder);
				}
				break;
			case (ModifierType.ADJUST_OPPONENT_NAT_ENTHUSIASM):
				{
					float fValue = pMod.GetValue();

					// Applies to whatever opponent the world currently reports, not one derived
					// from this player's ID.
					World.g_World.GetCurrentOpponent().AdjustNationalEnthusiasm(fValue);
				}
				break;
			case (ModifierType.ADJUST_ENTHUSIASM):
				{
					float fValue = pMod.GetValue();

					if (state == int.MaxValue)
					{
						AdjustNationalEnthusiasm(fValue);
					}
					else
					{
						AdjustEnthusiasmInState(fValue, state);
					}
				}
				break;
			case (ModifierType.ADJUST_OPPONENT_ENTHUSIASM):
				{
					float fValue = pMod.GetValue();

					// The opponent's ID is 1 minus this ID, so 0 maps to 1 and 1 maps to 0. If no
					// player has that ID, the change lands on this player.
					int ulOpponentID = 1 - GetID(); //Assume 2 player
					CPlayerInfo pOpponent = World.g_World.GetPlayer(ulOpponentID);
					if (pOpponent == null)
					{
						pOpponent = this;
					}

					if (state == int.MaxValue)
					{
						pOpponent.AdjustNationalEnthusiasm(fValue);
					}
					else
					{
						pOpponent.AdjustEnthusiasmInState(fValue, state);
					}
				}
				break;
			case (ModifierType.ADJUST_IDEOLOGY):
				{
					float fValue = pMod.GetValue();
					// The fractional part is truncated.
					AdjustIdeologyPoints((int)fValue);
				}
				break;
			case (ModifierType.GIVE_OPERATIVE):
				{
					// ignore if we're not the host in multiplayer games
					if (Game.g_game.IsMultiplayer() == true && Game.g_game.IsHost() == false)
						return;
						
					// "random" draws from Range(1, 5), which gives 1–4 because the integer upper
					// bound is exclusive. Any other string is mapped by Helpers. One hire request
					// is sent per activist, in the candidate's current state.
					PA_TYPE eActivistType = PA_TYPE.PA_INTIMIDATOR;
					if (pMod.GetStringValue().ToLower() == "random")
					{
						int iRandom = UnityEngine.Random.Range(1, 5);
						eActivistType = (PA_TYPE)iRandom;
					}
					else
					{
						eActivistType = Helpers.GetActivistTypeFromString(pMod.GetStringValue());
					}

					int iNumActivists = (int)pMod.GetValue();
					for (int i = 0; i < iNumActivists; ++i)
					{
						Game.g_game.RequestHireActivist(GetID(), GetCurrentState(), (int)eActivistType, 0);
					}
				}
				break;
		}
	}

	public void SetMoney(int lValueIn)
	{
		m_lMoney = lValueIn;
	}

	/// <summary>
	/// Positive amounts add to m_lMoneyEarned, and others add their absolute value to
	/// m_lMoneySpent; for example, -50 adds 50 to spent. Money has no floor and can go negative.
	/// </summary>
	public void AdjustMoney(int lValueIn)
	{
		if (IsLocalPlayer() == true)
		{
			MainGameWnd.SetLocalPlayerInfoDirty();
		}

		m_lMoney += lValueIn;

		if (lValueIn > 0)
		{
			m_lMoneyEarned += lValueIn;
		}
		else
		{
			m_lMoneySpent += Mathf.Abs(lValueIn);
		}
	}

	public int GetMoney()
	{
		return m_lMoney;
	}

	public bool HasEnoughMoney(float lCashToTest)
	{
		return (GetMoney() >= lCashToTest);
	}

	/// <summary>
	/// Rebuilt from zero each call as the sum of the monthly cost of this player's ads.
	/// </summary>
	public void CalcCurExpenses()
	{
		//Loop over our ads
		List<CAd> vecAds = World.g_World.GetPlayerAds(GetID());

		m_lCurExpenses = 0;
		foreach (CAd pAd in vecAds)
		{
			m_lCurExpenses += pAd.GetCostPerMonth();
		}
	}

	public int GetCurExpenses()
	{
		return m_lCurExpenses;
	}

	/// <summary>
	/// The total is Σ GetHQMoneyBonus(type) × count. Example: two HQs of a type whose bonus is 50
	/// give 100. The total is only stored here, never added to money.
	/// </summary>
	public void CalcCurIncome()
	{
		m_lCurIncome = 0;
		for (int i = 0; i < m_lNumHeadquarters.Count; i++)
		{
			m_lCurIncome += DataManager.GetHQMoneyBonus(i) * m_lNumHeadquarters[i];
		}
	}

	public int GetCurIncome()
	{
		return m_lCurIncome;
	}

	public int GetMoneyEarned()
	{
		return m_lMoneyEarned;
	}

	public int GetMoneySpent()
	{
		return m_lMoneySpent;
	}

	public void SetPlayerType(int ulValueIn)
	{
		m_iPlayerType = ulValueIn;
	}

	public int GetPlayerType()
	{
		return m_iPlayerType;
	}

	public void SetPoliticalParty(int ulValueIn)
	{
		m_iPoliticalParty = ulValueIn;
	}

	public int GetPoliticalParty()
	{
		return m_iPoliticalParty;
	}

	public void AddElectoralVotes(int ulValueIn)
	{
		m_iElectoralVotes += ulValueIn;
	}

	public int GetElectoralVotes()
	{
		return m_iElectoralVotes;
	}

	public void ResetElectoralVotes()
	{
		m_iElectoralVotes = 0;
	}

	/// <summary>
	/// The cost is base + hired² × 100 + 10 × (weeks to goal + 1)^1.5, truncated. Example: base
	/// 100, 2 hired, goal week 10, current week 6 gives 100 + 400 + 10 × 11 = 610. The price rises
	/// with each hire of that type and falls as the goal week nears.
	/// </summary>
	public int GetOperativeCost(int ulOperativeType)
	{
		return (m_iBaseOperativeCost +
			   (int)Mathf.Pow((float)m_lOperativesHired[ulOperativeType], 2f) * 100 + (10 * (int)Mathf.Pow((float)((World.g_World.GetWeekGoal() - World.g_World.GetCurrentWeek() + 1)), 1.5f)));
	}

	public void SetBaseOperativeCost(int ulBaseCost)
	{
		m_iBaseOperativeCost = ulBaseCost;
	}

	/// <summary>
	/// This raises both the lifetime count for the type, which drives the cost, and the per-turn
	/// count. Only the per-turn count is reset at end of turn.
	/// </summary>
	public void IncrementOperativePurchasedCount(int ulOperativeType)
	{
		m_lOperativesHired[ulOperativeType] += 1;

		m_iOperativesHiredThisTurn += 1;
	}

	public int GetNumOperativesHiredThisTurn()
	{
		return m_iOperativesHiredThisTurn;
	}

	public int GetNumOperativesHiredOfType(int ulType)
	{
		return m_lOperativesHired[ulType];
	}

	public int GetNumOperativesHired()
	{
		int lCount = 0;
		for (int i = 0; i < m_lOperativesHired.Count; i++)
		{
			lCount += m_lOperativesHired[i];
		}

		return lCount;
	}

	/// <summary>
	/// The cache key is the tag joined with the state number, with int.MaxValue standing for
	/// national. A tag missing from the stance map is added with party defaults (position clamped
	/// ±10 × importance). An issue unknown to the map returns 0 and is not cached.
	/// </summary>
	public float GetPoliticalScore(string strIssueTag,
								   int ulState = int.MaxValue)
	{
		string strTag = strIssueTag + ulState;
		if (m_mapPoliticalScore.ContainsKey(strTag))
		{
			return m_mapPoliticalScore[strTag];
		}

		//Calc the value
		float fIssueValue = 0;
		float fDefaultImportance = 0.0f;
		CIssue pIssue = CMap.g_CMap.GetIssue(strIssueTag);
		if (m_mapIssueStance.ContainsKey(strIssueTag) == false)
		{
			// Check if it's a policy that's dependant on political alignment. If that issue doesn't exist, add it for the player's party
			if (pIssue != null)
			{
				float fDefaultPosition = Mathf.Clamp(pIssue.GetDefaultPosition(GetPoliticalParty()), -10, 10);
				fDefaultImportance = pIssue.GetDefaultImportance(GetPoliticalParty());
				fIssueValue = fDefaultPosition * fDefaultImportance;

				m_mapIssueStance.Add(strIssueTag, new IssueStanceData(fIssueValue));
			}
			else
			{
				return 0.0f;
			}
		}

		IssueStanceData pData = m_mapIssueStance[strIssueTag];

		float fState = 0;
		// Only states below 100 are read, matching the size of the modifier array.
		if (ulState < 100 && ulState != int.MaxValue)
		{
			fState = pData.afStateModifier[ulState];
		}

		//Nation stance plus state modifier
		float fNation = Mathf.Clamp(pData.fNational + fState, -300f, 300f);

		//Save the sign
		float fSign = Mathf.Sign(fNation);

		//Get the absolute and we'll re-apply the number
		fNation = Mathf.Abs(fNation);

		//Apply the power
		fNation = Mathf.Pow(fNation, 0.65f);

		//Reapply the sign
		fNation *= fSign;

		// Stance plus modifier, clamped to ±300, is compressed by a signed power of 0.65. Example:
		// 100 gives about 19.95, -27 gives about -8.52, and the largest magnitude is about 40.7.
		// Any code that edits stance data directly must clear the cache, or stale scores stay.
		m_mapPoliticalScore.Add(strTag, fNation);
		return fNation;
	}

	public void SetPoliticalScoreDirty()
	{
		// A fresh dictionary is created, so every issue and state is recomputed on its next read.
		m_mapPoliticalScore = new Dictionary<string, float>();
	}

	/// <summary>
	/// A missing tag returns a fresh zeroed object that is not stored in the map. An existing entry
	/// has its national value clamped to ±300 in place.
	/// </summary>
	public IssueStanceData GetPoliticalPositionData(string strIssueTag)
	{
		IssueStanceData pData;
		if (m_mapIssueStance.ContainsKey(strIssueTag) == false)
		{
			pData = new IssueStanceData();
		}
		else
		{
			pData = m_mapIssueStance[strIssueTag];
		}

		pData.fNational = Mathf.Clamp(pData.fNational, -300.0f, 300.0f);
		return pData;
	}

	/// <summary>
	/// Returns the raw stance, not the compressed score. The state index must be below 100.
	/// </summary>
	public float GetIssueStance(string strIssueName,
								int ulState = int.MaxValue)
	{
		string strIssueTag = strIssueName;

		float fReturn = 0.0f;

		IssueStanceData pData = GetPoliticalPositionData(strIssueTag);
		fReturn = pData.fNational;

		if (ulState != int.MaxValue)
		{
			fReturn += pData.afStateModifier[ulState];
		}

		// Credibility is floored at 0 for readers.
		if (strIssueTag == "_CREDIBILITY")
		{
			if (fReturn < 0)
			{
				fReturn = 0;
			}
		}

		return fReturn;
	}

	public void SetIssueStance(string strIssueName,
							   IssueStanceData data)
	{
		// The key is upper-cased here while other methods use tags as given, so other lookups find
		// this entry only with an upper-case tag. The cache is cleared only when a world exists.
		string strIssueTag = strIssueName.ToUpper();

		m_mapIssueStance[strIssueTag] = data;

		if (World.g_World != null)
		{
			SetPoliticalScoreDirty();
		}
	}

	/**
	 * Gets enthusiasm value in a state. Takes into account national enthusiasm penalties.
	 */
	public float GetEnthusiasmInState(int iStateID)
	{
		// The bankruptcy penalty is subtracted only from the value read; the stored enthusiasm
		// keeps its level.
		return Mathf.Clamp(GetPlayerStateDataForState(iStateID).fEnthusiasm - CalcNationalEnthusiasmPenalty(), 0f, 100f);
	}

	/**
	 * Adjust national enthusiasm across all states, but modified by minority stats.
	 */
	public void AdjustNationalEnthusiasm(float fEnthusiasmChange)
	{
		// Get the total number of states in the world and cycle across each state
		int iNumStates = CMap.g_CMap.GetNumStates();
		// Each state receives the same base change, and the minority bonus is worked out per
		// state.
		for(int i = 0; i < iNumStates; ++i)
		{
			// Apply the actual enthusiasm change
			AdjustEnthusiasmInState(fEnthusiasmChange, i);
		}
	}

	/**
	 * Adjust localized enthusiasm in a single state, and apply minority modifiers as well.
	 */
	public void AdjustEnthusiasmInState(float fEnthusiasmChange, int iStateID)
	{
		// Gains are scaled by (10 + B) / 10, where B is minority percent × minority appeal × 2.
		// Example: B = 5 turns +4 into +6. Losses are applied unscaled. The result is clamped to
		// 0–100. A zero change skips the write but still flags the UI.
		float fMinorityBlankBonus = CMap.g_CMap.GetStateInfo(iStateID).GetMinorityPercent() * GetIssueStance("_MINORITYAPPEAL", iStateID) * 2.0f;
		if (fEnthusiasmChange <= 0)
		    fMinorityBlankBonus = 0.0f;
		
		// Adjust enthusiasm
		if (fEnthusiasmChange != 0f)
		{
			PlayerStateData playerState = GetPlayerStateDataForState(iStateID);
			playerState.fEnthusiasm += fEnthusiasmChange * (10.0f + fMinorityBlankBonus) / 10.0f;
			playerState.fEnthusiasm = Mathf.Clamp(playerState.fEnthusiasm, 0.0f, 100.0f);
			
			SetPlayerStateDataForState(iStateID, playerState);
		}

		if(IsLocalPlayer() == true)
		{
			MainGameWnd.SetLocalPlayerInfoDirty();
		}
	}

	/**
	 * Calculate the national enthusiasm penalty that should be applied to all states.
	 */
	public int CalcNationalEnthusiasmPenalty()
	{
		// No bankruptcies give 0; otherwise the penalty is count + 1, so one gives 2 and three
		// give 4.
		if (m_BankruptcyCount == 0)
		{
			return 0;
		}

		return m_BankruptcyCount + 1;
	}

	public int GetNumTimesFundraisedInState(int iStateID)
	{
		return GetPlayerStateDataForState(iStateID).iNumTimesFundsRaised;
	}

	/**
	 * Get state's HQ type.
	 */
	public int GetHQTypeInState(int iStateID)
	{
		return GetPlayerStateDataForState(iStateID).iHQType;
	}

	/**
	 * Set state's HQ type. 
	 */
	public void SetHQTypeInState(int iStateID, int iHQType)
	{
		PlayerStateData playerState = GetPlayerStateDataForState(iStateID);
		playerState.iHQType = iHQType;
		SetPlayerStateDataForState(iStateID, playerState);
	}

	/**
	 * Get player state's HQ level.
	 */
	public int GetHQLevelInState(int iStateID)
	{
		// HQ types come in groups of three by level: 1/4/7 are level 1, 2/5/8 level 2 and 3/6/9
		// level 3. Type 0 and any other type give 0.
		switch (GetPlayerStateDataForState(iStateID).iHQType)
		{
			case 1:
			case 4:
			case 7:
				return 1;
			case 2:
			case 5:
			case 8:
				return 2;
			case 3:
			case 6:
			case 9:
				return 3;
		}
		return 0;
	}

	/**
	 * Get the number of HQs of particular type.
	 */
	public int GetNumHeadquarters(int lType)
	{
		// Types at or past the list's end read as 0.
		if (lType >= m_lNumHeadquarters.Count)
		{
			return 0;
		}

		return m_lNumHeadquarters[lType];
	}

	/**
	 * Adjust how many headquarters the player has of a given type.
	 */
	public void AdjustNumHeadquarters(int iHQType, int iAdjustment)
	{
		// There is no range or floor check, so the count can go negative.
		m_lNumHeadquarters[iHQType] += iAdjustment;
	}

	/**
	 * Get the amount of political capital the player generates every turn.
	 */
	public void CalculatePoliticalCapitalIncome()
	{
		// Capital is the sum of counts × capital generated for HQ types 4–6, added straight to the
		// balance.
		CHeadquarters campaignTrail1Info = DataManager.HQData[4];
		CHeadquarters campaignTrail2Info = DataManager.HQData[5];
		CHeadquarters campaignTrail3Info = DataManager.HQData[6];

		int iPolicialCapitalGainedFromTrail1 = m_lNumHeadquarters[4] * campaignTrail1Info.iPoliticalCapitalGenerated;
		int iPolicialCapitalGainedFromTrail2 = m_lNumHeadquarters[5] * campaignTrail2Info.iPoliticalCapitalGenerated;
		int iPolicialCapitalGainedFromTrail3 = m_lNumHeadquarters[6] * campaignTrail3Info.iPoliticalCapitalGenerated;

		AdjustPoliticalCapital(iPolicialCapitalGainedFromTrail1 + iPolicialCapitalGainedFromTrail2 + iPolicialCapitalGainedFromTrail3);
	}

	/**
	 * Adjust political capital.
	 */
	public void AdjustPoliticalCapital(int iAdjustment)
	{
		// Only negative adjustments count as spent, and the balance has no floor.
		if (IsLocalPlayer() == true)
		{
			MainGameWnd.SetLocalPlayerInfoDirty();
		}

		m_lPoliticalCapital += iAdjustment;

		if(iAdjustment < 0)
		{
			m_lPoliticalCapitalSpent += Mathf.Abs(iAdjustment);
		}
	}

	/**
	 * Get the amount of PR Clout the player generates every turn.
	 */
	public void CalculatePRCloutIncome()
	{
		// Clout is the sum of counts × clout generated for HQ types 7–9, added straight to the
		// balance.
		CHeadquarters rallyGround1Info = DataManager.HQData[7];
		CHeadquarters rallyGround2Info = DataManager.HQData[8];
		CHeadquarters rallyGround3Info = DataManager.HQData[9];

		int iPRCloutGainedFromRallyGround1 = m_lNumHeadquarters[7] * rallyGround1Info.iPRCloutGenerated;
		int iPRCloutGainedFromRallyGround2 = m_lNumHeadquarters[8] * rallyGround2Info.iPRCloutGenerated;
		int iPRCloutGainedFromRallyGround3 = m_lNumHeadquarters[9] * rallyGround3Info.iPRCloutGenerated;

		AdjustPRClout(iPRCloutGainedFromRallyGround1 + iPRCloutGainedFromRallyGround2 + iPRCloutGainedFromRallyGround3);
	}

	/**
	 * Adjust how much PR Clout the player has.
	 */
	public void AdjustPRClout(int iAdjustment)
	{
		if (IsLocalPlayer() == true)
		{
			MainGameWnd.SetLocalPlayerInfoDirty();
		}

		m_lPRClout += iAdjustment;

		if (iAdjustment < 0)
		{
			m_lPRCloutSpent += Mathf.Abs(iAdjustment);
		}
	}

	/// <summary>
	/// The array and its entries are created on first use, and the state ID must be within the
	/// map's state count. PlayerStateData is a class, so the stored object itself is returned, and
	/// changes made through it stick even without SetPlayerStateDataForState.
	/// </summary>
	public PlayerStateData GetPlayerStateDataForState(int stateID)
	{
		if (m_playerDataPerState == null)
		{
			m_playerDataPerState = new PlayerStateData[CMap.g_CMap.GetNumStates()];
		}
		if (m_playerDataPerState[stateID] == null)
		{
			m_playerDataPerState[stateID] = new PlayerStateData();
		}
		return m_playerDataPerState[stateID];
	}

	public void SetPlayerStateDataForState(int stateID, PlayerStateData data)
	{
		m_playerDataPerState[stateID] = data;
	}

	public void AdjustNumTimesFundraisedInState(int stateID)
	{
		PlayerStateData playerState = GetPlayerStateDataForState(stateID);
		playerState.iNumTimesFundsRaised += 1;
		SetPlayerStateDataForState(stateID, playerState);
	}

	/// <summary>
	/// States below the map's state count change that state's modifier, clamped ±100. That state's
	/// important issues are then recalculated, and its vote info is flagged for the world's current
	/// player ID. Any other value, including int.MaxValue, changes the national value clamped to
	/// ±100. A value of up to 300 from SetCandidate is pulled back to 100 by its first national
	/// adjustment here.
	/// </summary>
	public void AdjustPoliticalPosition(string strIssueTag,
										int ulState,
										float fModifier)
	{
		if (m_mapIssueStance.ContainsKey(strIssueTag) == false)
		{
			m_mapIssueStance.Add(strIssueTag, new IssueStanceData());
		}

		IssueStanceData data = m_mapIssueStance[strIssueTag];

		if (data == null)
		{
			IssueStanceData newData = GetPoliticalPositionData(strIssueTag);
			m_mapIssueStance[strIssueTag] = newData;
			data = m_mapIssueStance[strIssueTag];
		}

		int ulNumStates = CMap.g_CMap.GetNumStates();
		if (ulState < ulNumStates)
		{
			CState pState = CMap.g_CMap.GetState(ulState);
			data.afStateModifier[ulState] += fModifier;
			data.afStateModifier[ulState] = Mathf.Clamp(data.afStateModifier[ulState], -100f, 100f);

			pState.ReCalcImportantIssues(GetPoliticalParty());
			pState.SetVoteInfoDirty(World.g_World.GetCurrentPlayerID());
		}
		else
		{
			data.fNational += fModifier;
			data.fNational = Mathf.Clamp(data.fNational, -100f, 100f);
		}

		SetPoliticalScoreDirty();
	}

	public int GetPoliticalCapital()
	{
		return m_lPoliticalCapital;
	}

	public int GetPoliticalCapitalSpent()
	{
		return m_lPoliticalCapitalSpent;
	}

	public bool HasEnoughPoliticalCapital(int lAmount)
	{
		return (GetPoliticalCapital() >= lAmount);
	}

	public int GetPRClout()
	{
		return m_lPRClout;
	}

	public int GetPRCloutSpent()
	{
		return m_lPRCloutSpent;
	}

	public int GetIdeologyPoints()
	{
		return m_lIdeologyPoints;
	}

	public int GetIdeologyPointsSpent()
	{
		return m_lIdeologyPointsSpent;
	}

	/// <summary>
	/// Unlike the other adjusters, this one requests no UI refresh. Negative amounts count as
	/// spent.
	/// </summary>
	public void AdjustIdeologyPoints(int lAdjustment)
	{
		m_lIdeologyPoints += lAdjustment;

		if (lAdjustment < 0)
		{
			m_lIdeologyPointsSpent += Mathf.Abs(lAdjustment);
		}
	}

	public bool HasEnoughIdeologyPoints(int lAmount)
	{
		return (GetIdeologyPoints() >= lAmount);
	}

	public IdeologyTree GetIdeologyTree()
	{
		return World.g_World.GetIdeologyTreeForPlayer(GetID());
	}

	public List<string> GetIdeologiesPurchased()
	{
		return m_lIdeologiesPurchased;
	}

	public bool HasPurchasedIdeology(string ideologyTag)
	{
		// This is an exact, case-sensitive match.
		return m_lIdeologiesPurchased.FindIndex(x => ideologyTag == x) != -1;
	}

	public void AddPurchasedIdeology(string ideologyTag)
	{
		// Duplicates are not checked.
		m_lIdeologiesPurchased.Add(ideologyTag);
	}

	// Serialized Variables
	private string m_strPlayerName;
	private int m_iID;

	private int m_iPlayerType;
	private int m_iPoliticalParty;
	private int m_iElectoralVotes;
	private int m_lCurIncome;
	private int m_lCurExpenses;

	/// <summary>
	/// Read by CalcNationalEnthusiasmPenalty; nothing in this class changes it.
	/// </summary>
	public int m_BankruptcyCount;

	private CCandidateInfo		m_pCandidate;
	private CCandidateInfo		m_pRunningMate;

	private string m_strCandidateObjectUID;
	private string m_strRunningMateObjectUID;

	/// <summary>
	/// Keys are issue tags, and tags starting with "_" hold special stats such as credibility and
	/// minority appeal.
	/// </summary>
	private Dictionary<string, IssueStanceData> m_mapIssueStance;

	private int m_lPoliticalCapital;
	private int m_lPoliticalCapitalSpent;
	private int m_lPRClout;
	private int m_lPRCloutSpent;
	private int m_lIdeologyPoints;
	private int m_lIdeologyPointsSpent;
	private int m_lMoney;
	private int m_lMoneyEarned;
	private int m_lMoneySpent;

	private List<int> m_lNumHeadquarters;

	private List<int> m_lOperativesHired;

	private List<string> m_lIdeologiesPurchased;
	private int m_iOperativesHiredThisTurn;
	private int m_iBaseOperativeCost;

	private int m_iBankedStaminaTowardsMaxStamina;
	private int m_iBankedStaminaTowardsCapital;

	/// <summary>
	/// Holds compressed scores keyed by tag plus state number, filled by GetPoliticalScore and
	/// emptied by SetPoliticalScoreDirty.
	/// </summary>
	private Dictionary<string, float> m_mapPoliticalScore;

	private PlayerStateData[] m_playerDataPerState;

	private int m_iPlayerScore;
	private int m_iVictoryCondition;

	private int m_iCurrentStamina;

	/// <summary>
	/// This much banked stamina earns one point of political capital.
	/// </summary>
	private static int BANKEDSTAMINA_PER_POLITICAL_CAPITAL_INC = 3;

	private int m_runningMateMovesTaken;

	//AI controller assigned to the player
	[NonSerialized]
	private CompPlayer playerAI;
}
