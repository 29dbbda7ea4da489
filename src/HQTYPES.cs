/// <summary>
/// Headquarters types: the rows of DataManager.HQData. Each family (campaign HQ, consulting office,
/// outreach centre) has its levels 1 to 3 in consecutive rows, as CPlayerInfo.GetHQLevelInState
/// reads them. The home HQ is a level 1 campaign HQ.
/// </summary>
public enum HQTYPES
{
    HQTYPE_NONE,
    HQTYPE_LEVEL1,
    HQTYPE_LEVEL2,
    HQTYPE_LEVEL3,
    HQTYPE_LEVEL1_AD,
    HQTYPE_LEVEL2_AD,
    HQTYPE_LEVEL3_AD,
    HQTYPE_LEVEL1_FUNDRAISE,
    HQTYPE_LEVEL2_FUNDRAISE,
    HQTYPE_LEVEL3_FUNDRAISE,
    HQTYPE_HOME = HQTYPE_LEVEL1,

    /// <summary>
    /// The names CPMGamePieceManager uses (as HqType) for the same rows.
    /// </summary>
    BASIC_OFFICE = HQTYPE_LEVEL1,
    POLLING_OFFICE = HQTYPE_LEVEL2,
    CAMPAIGN_HEADQUARTERS = HQTYPE_LEVEL3,
    BASIC_BLUE_THINKTANK = HQTYPE_LEVEL1_AD,
    ADVANCED_THINKTANK = HQTYPE_LEVEL2_AD,
    TOP_THINKTANK = HQTYPE_LEVEL3_AD,
    BASIC_OUTREACH_CENTER = HQTYPE_LEVEL1_FUNDRAISE,
    MID_TIER_OUTREACH_CENTER = HQTYPE_LEVEL2_FUNDRAISE,
    MAX_OUTREACH_CENTER = HQTYPE_LEVEL3_FUNDRAISE
}

/// <summary>
/// Headquarters levels, as CPlayerInfo.GetHQLevelInState and CHeadquarters.iHQLevel give them.
/// </summary>
public enum HQLEVELS
{
    HQLEVEL_NONE,
    HQLEVEL_1,
    HQLEVEL_2,
    HQLEVEL_3
}

namespace Com.titan.battle
{
    /// <summary>
    /// The three families BuildHQPopup offers, each as its level 1 row of DataManager.HQData.
    /// </summary>
    public enum e_Headquarters
    {
        ELECTION_HQ_SMALL = (int)HQTYPES.HQTYPE_LEVEL1,
        CONSULTING_OFFICE_SMALL = (int)HQTYPES.HQTYPE_LEVEL1_AD,
        OUTREACH_CENTER_SMALL = (int)HQTYPES.HQTYPE_LEVEL1_FUNDRAISE
    }
}
