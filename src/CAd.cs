/*
 * Models one campaign ad that a player runs about a target player (possibly themselves) on one
 * issue in one state. The data constructor fixes the state and creation week, and `ApplyAd` is the
 * recurring effect. `ApplyAd` charges the monthly cost, shifts the target's score on the issue,
 * nudges the state's issue importance and position for the target's party and for independents,
 * and raises enthusiasm. `GetStance` reduces the pair "about self or about opponent" and "in
 * support or not" to one of four stance constants. `ApplyAd`, `GetCandidateImage` and the text and
 * image lookups all branch on that stance. Cost comes from the static `CalcMonthlyCost`, scaled by
 * the setup's cost modifier.
 */
using System;
using UnityEngine;

[Serializable]
public class CAd
{
    /// <summary>
    /// Stays null until `SetID` is called; the data constructor sets it to an empty string.
    /// </summary>
    private string strID;
    private int ulWhenCreated;
    private int ulCurrentState;
    /// <summary>
    /// Counts runs in the current state: `IncrementTimeInState` advances it, and `ApplyAd` reads it
    /// to scale the effect and sets it to 1 when the creator cannot pay.
    /// </summary>
    private int ulTimeInState;
    private float fIdeologyEnthusiasmBonus;
    private AdSetupData AdData;

    /// <summary>
    /// Leaves every field at its default apart from `AdData`, so the current state is 0 and the ID
    /// is null.
    /// </summary>
    public CAd()
    {
        AdData = new AdSetupData();
    }

    public CAd(AdSetupData adDataIn)
    {
        AdData = adDataIn;
        // A `stateID` of `int.MaxValue` means the ad runs in whatever state the creator's
        // candidate currently occupies.
        if (adDataIn.stateID == int.MaxValue)
        {
            ulCurrentState = World.g_World.GetPlayer(adDataIn.iPlayerWhoCreated).GetCandidate().m_iCurrentState;
        }
        else
        {
            ulCurrentState = adDataIn.stateID;
        }

        ulWhenCreated = World.g_World.GetCurrentWeek();
        ulTimeInState = 0;
        strID = "";
        fIdeologyEnthusiasmBonus = adDataIn.ideologyEnthusiasmBonus;
    }

    /// <summary>
    /// Steps run in a fixed order: pay, shift the target's issue score, adjust the state's issue
    /// data, then add enthusiasm. When the creator cannot pay, none of the later steps happen.
    /// </summary>
    public void ApplyAd()
    {
        int iMonthlyCost;

        CState pState = CMap.g_CMap.GetState(GetCurrentState());
        CPlayerInfo pPlayerWhoCreated = GetWhoCreated();
        CPlayerInfo pPlayerTarget = GetWhoTargeted();
        CIssue pIssue = CMap.g_CMap.GetIssue(GetIssue());

        bool bSuccess = true;

        iMonthlyCost = GetCostPerMonth();
        if (pPlayerWhoCreated.HasEnoughMoney(iMonthlyCost) == false)
        {
            // With too little money, time-in-state drops back to 1 and the method returns here,
            // without charging and without any effect.
            ulTimeInState = 1;

            if (bSuccess)
            {
                return;
            }
        }

        pPlayerWhoCreated.AdjustMoney(-iMonthlyCost);

        float fMultiplier = 0.0f;
        // Weeks 0 and 1 both count as 1 before the square root, so week 4 gives 2 and week 9 gives
        // 3, growing with diminishing returns.
        float fweek = ulTimeInState;
        if (ulTimeInState == 0)
        {
            fweek = 1;
        }

        fweek = Mathf.Sqrt(fweek); //trying to normalise duration of week

        fMultiplier = Constants.ADS_MEDIA_MULTIPLIER_TELEVISON * fweek;


        float currentScore = pPlayerTarget.GetPoliticalScore(GetIssue(), GetCurrentState());
        float fChangeAmount = 0.0f;
        float fDirection = 1.0f;
        int eStance = GetStance();

        // The size of the target's current score becomes the base change: positive for these two
        // stances, negative for the other two, whatever the score's own sign. A score of -3 gives
        // +3 here and -3 otherwise.
        if (eStance == CommonUtils.DEFENDING_POS_STANCE || eStance == CommonUtils.ATTACKING_NEG_STANCE)
        {
            fChangeAmount = Mathf.Abs(currentScore);
        }
        else
        { //change in opposing direction
            fDirection = -1.0f;
            fChangeAmount = -1.0f * Mathf.Abs(currentScore);
        }



        float fFinalChangeAmount = fChangeAmount * fMultiplier;

        // An ad about oneself keeps a multiplier of 0, so the final change is left unscaled.
        float fCredibilityMultiplier = 0.0f;
        if (pPlayerTarget != pPlayerWhoCreated)
        {
            // Same Party --- Opposite Party
            // 10 10     0     -10 -10
            // 10 -10     20     10     -10

            float fDefendingParty = pPlayerWhoCreated.GetPoliticalScore("_CREDIBILITY");
            float fOtherParty = pPlayerTarget.GetPoliticalScore("_CREDIBILITY");

            // Creator credibility 10 against target 10 gives 0; 10 against -10 gives 2.0, which
            // triples the change below. A gap of more than 10 in the target's favour pushes the
            // multiplier below -1 and flips the change's sign.
            fCredibilityMultiplier = (fDefendingParty - fOtherParty) * 0.1f;
        }

        pPlayerTarget.AdjustPoliticalPosition(GetIssue(), GetCurrentState(), fFinalChangeAmount + (fFinalChangeAmount * fCredibilityMultiplier));


        PollingData pd = new PollingData();
        // The importance and position adjustments happen only when the state returns importance
        // data for the issue; the enthusiasm steps below run either way.
        if (pState.GetIssueImportance(GetIssue(), ref pd))
        {
            float fIssueImportance = pd.fPercents[pPlayerTarget.GetPoliticalParty()];
            // Importance further from zero gives a smaller boost: importance 3 gives 7, and an
            // importance of 10 or more clamps to 0.1, so the range is 0.1 to 10.
            float fPartyIssueAmount = Mathf.Clamp(10.0f - Mathf.Abs(fIssueImportance), 0.1f, 10.0f);
            float fCharismaMulti = pPlayerWhoCreated.GetPoliticalScore("_CHARISMA");
            float fChangeImportance = fPartyIssueAmount * fMultiplier * (fCharismaMulti * 0.1f);
            // The position nudge carries `fDirection`, so the two negative stances push the other
            // way; a charisma of 5 makes the charisma factor 1.0.
            float fImportanceChange = fMultiplier * fDirection * (fCharismaMulti * 0.2f);

            pState.AdjustIssueAdImportance(GetIssue(), pPlayerTarget.GetPoliticalParty(), fChangeImportance);
            pState.AdjustIssueAdPosition(GetIssue(), pPlayerTarget.GetPoliticalParty(), fImportanceChange);

            // Independents get exactly the same importance and position changes as the target's
            // party.
            pState.AdjustIssueAdImportance(GetIssue(), (int)PartyCategories.INDEPENDENT, fChangeImportance);
            pState.AdjustIssueAdPosition(GetIssue(), (int)PartyCategories.INDEPENDENT, fImportanceChange);
        }

        float fCharisma = pPlayerWhoCreated.GetCandidate().m_charisma;

        float fAmount;
        // Charisma 4 gives 1.4 for a single-state ad and 2.4 for a multi-state ad.
        if (AdData.singleStateOnly)
        {
            fAmount = 1 + (fCharisma * 0.1f);
        }
        else
        {
            fAmount = 2 + (fCharisma * 0.1f);
        }

        pPlayerWhoCreated.AdjustEnthusiasmInState(fAmount, pState.GetStateID());

        if (pPlayerTarget != pPlayerWhoCreated)
        {
            // The target of an attack ad also gains a quarter of the amount, so 2.4 becomes 0.6.
            pPlayerTarget.AdjustEnthusiasmInState(fAmount / 4.0f, pState.GetStateID());
        }

        if (AdData.singleStateOnly == false)
        {
            // Multi-state ads give half the amount to the creator in adjacent states; the target
            // gets nothing there.
            World.g_World.AdjustPlayerEnthusiasmInAdjacentStates(pState.GetStateID(), fAmount / 2.0f, pPlayerWhoCreated.GetID());
        }
    }

    public void OnActivate()
    {
    }

    public void OnDeactivate()
    {
    }

    public string GetID()
    {
        return strID;
    }

    public void SetID(string strValueIn)
    {
        strID = strValueIn;
    }

    public CPlayerInfo GetWhoTargeted()
    {
        return World.g_World.GetPlayer(AdData.iPlayerTargeted);
    }

    public CPlayerInfo GetWhoCreated()
    {
        return World.g_World.GetPlayer(AdData.iPlayerWhoCreated);
    }

    public int GetWhoCreatedID()
    {
        return AdData.iPlayerWhoCreated;
    }

    public int GetWhoTargetedID()
    {
        return AdData.iPlayerTargeted;
    }

    public int GetCurrentState()
    {
        return ulCurrentState;
    }

    public void SetCurrentState(int ulValueIn)
    {
        ulCurrentState = ulValueIn;
    }

    public int GetTimeInState()
    {
        return ulTimeInState;
    }

    public void IncrementTimeInState(int ulTime = 1)
    {
        ulTimeInState += ulTime;
    }

    public int GetMediaType()
    {
        return 0;
    }

    public bool IsSingleState()
    {
        return AdData.singleStateOnly;
    }

    public int GetCostPerMonth()
    {
        // The computed monthly cost is multiplied by the setup's modifier and rounded to the
        // nearest integer: 150 × 1.5 gives 225.
        return Mathf.RoundToInt(CalcMonthlyCost(GetCurrentState(), GetWhoCreatedID()) * AdData.costModifier);
    }

    public int GetInitialCost()
    {
        return CalcInitialCost(GetCurrentState(), GetWhoCreatedID());
    }

    public string GetIssue()
    {
        return AdData.strIssueTag;
    }

    /// <summary>
    /// Every branch assigns a stance, so the `int.MaxValue` start value never escapes. Self with
    /// support gives defending-positive, self without support gives defending-negative, opponent
    /// with support gives attacking-negative, and opponent without support gives
    /// attacking-positive.
    /// </summary>
    public int GetStance()
    {
        CIssue issue = CMap.g_CMap.GetIssue(GetIssue());
        const int BAD_STANCE_VALUE = int.MaxValue;

        int stance = BAD_STANCE_VALUE;

        if (AdData.iPlayerTargeted == AdData.iPlayerWhoCreated)
        { //spot about self, either attacking or defending
            if (AdData.bInSupportOfIssue)
            {
                stance = CommonUtils.DEFENDING_POS_STANCE;
            }
            else
            {
                stance = CommonUtils.DEFENDING_NEG_STANCE;
            }
        }
        else
        { //spot about opponent, either attacking or supporting
            if (AdData.bInSupportOfIssue)
            {
                stance = CommonUtils.ATTACKING_NEG_STANCE;
            }
            else
            {
                stance = CommonUtils.ATTACKING_POS_STANCE;
            }
        }

        return stance;
    }

    /// <summary>
    /// Same lookup as the two-argument overload, with the tag output thrown away.
    /// </summary>
    public bool GetAdText(ref string strText)
    {
        CIssue pIssue = CMap.g_CMap.GetIssue(GetIssue());
        int iOwningPlayer = GetWhoCreatedID();
        int eStanceOnIssue = GetStance();
        string discardTag = "";

        return Helpers.GetIssueTagLines(pIssue, GetWhoCreatedID(), GetStance(), ref strText, ref discardTag);
    }

    public bool GetAdText(ref string strText, ref string strTag)
    {
        CIssue pIssue = CMap.g_CMap.GetIssue(GetIssue());
        int iOwningPlayer = GetWhoCreatedID();
        int eStanceOnIssue = GetStance();

        return Helpers.GetIssueTagLines(pIssue, GetWhoCreatedID(), GetStance(), ref strText, ref strTag);
    }

    public bool GetAdImage(ref string strAdImage)
    {
        return Helpers.GetIssueImage(CMap.g_CMap.GetIssue(GetIssue()), GetStance(), ref strAdImage);
    }

    public bool GetCandidateImage(ref string strCandidateImage)
    {
        CIssue issue = CMap.g_CMap.GetIssue(GetIssue());
        int eStanceOnIssue = GetStance();

        // With no issue found, the output string is left untouched and the method reports failure.
        if (issue == null)
        {
            return false;
        }

        // Defending ads show the creator's portrait and attacking ads show the target's; since
        // `GetStance` only yields these four values, one branch always runs.
        if (eStanceOnIssue == CommonUtils.DEFENDING_POS_STANCE || eStanceOnIssue == CommonUtils.DEFENDING_NEG_STANCE)
        { //ad is defending, show good portrait
            strCandidateImage = GetWhoCreated().GetCandidate().m_portraitSprite;
        }
        else if (eStanceOnIssue == CommonUtils.ATTACKING_POS_STANCE || eStanceOnIssue == CommonUtils.ATTACKING_NEG_STANCE)
        { //ad is attacking, show bad portrait
            strCandidateImage = GetWhoTargeted().GetCandidate().m_portraitSprite;
        }

        return true;
    }

    /// <summary>
    /// Base weekly television cost times (1 + the player's ad-maintenance score in that state),
    /// truncated toward zero. A base of 100 with a score of 0.5 gives 150.
    /// </summary>
    public static int CalcMonthlyCost(int ulState, int ulPlayer)
    {
        CPlayerInfo pPlayer = World.g_World.GetPlayer(ulPlayer);

        float fAverageCost = Constants.ADS_WEEKLY_COST_TELEVISION;
        float fAdMaintenance = pPlayer.GetPoliticalScore(Constants.IS_ADMAINTENANCESCALE, ulState);

        return (int)(fAverageCost * (1.0f + fAdMaintenance));
    }

    /// <summary>
    /// Returns a flat constant, whatever state or player is passed.
    /// </summary>
    public static int CalcInitialCost(int ulState, int ulPlayer)
    {
        return (int)(Constants.ADS_INITIAL_COST_TELEVISION);
    }
}
