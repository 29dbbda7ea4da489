/// <summary>
/// Three effect kinds, good 0, bad 1, with PA_ET_UNKNOWN last at 2.
/// </summary>
public enum PA_EFFECT_TYPE
{
    PA_ET_GOOD,
    PA_ET_BAD,
    PA_ET_UNKNOWN
}
