/// <summary>
/// Numbers three core stats 0 to 2; kCoreStatCost also equals 2, the same value as
/// CORE_STAT_FUNDRAISING.
/// </summary>
public enum CoreStats
{
    CORE_STAT_STAMINA,
    CORE_STAT_MONEY,
    CORE_STAT_FUNDRAISING,
    NUM_CORE_STATS,

    kCoreStatCost = 2
};
