/// <summary>
/// Orders six income bands from lowest at 0 to highest at 5; NUM_INCOME_CATEGORIES is 6.
/// </summary>
public enum IncomeCategories
{
    INCOME_LOWEST,
    INCOME_LOW,
    INCOME_MIDLOW,
    INCOME_MIDHIGH,
    INCOME_HIGH,
    INCOME_HIGHEST,
    NUM_INCOME_CATEGORIES,

    INVALID_INCOME_CATEGORY = int.MaxValue
};
