/// <summary>
/// Lists four age bands numbered 0 to 3; NUM_AGE_CATEGORIES gives their count of 4, and
/// INVALID_AGE_CATEGORY sits far outside that range.
/// </summary>
public enum AgeCategories
{
    AGE_YOUNG,
    AGE_MIDDLEAGED,
    AGE_OLD,
    AGE_OLDEST,
    NUM_AGE_CATEGORIES,

    INVALID_AGE_CATEGORY = int.MaxValue
};
