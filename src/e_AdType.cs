/// <summary>
/// Ad strengths weak 0, mid 1 and strong 2; MAX_NUM_AD_TYPES equals 3, counting them.
/// </summary>
public enum e_AdType
{
    AD_WEAK,
    AD_MID,
    AD_STRONG,
    MAX_NUM_AD_TYPES
}
