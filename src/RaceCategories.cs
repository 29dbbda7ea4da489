/// <summary>
/// Five race categories 0 to 4, counted by NUM_RACE_CATEGORIES; INVALID_RACE is int.MaxValue.
/// </summary>
public enum RaceCategories
{
    RACE_WHITE,
    RACE_BLACK,
    RACE_HISPANIC,
    RACE_ASIAN,
    RACE_OTHER,
    NUM_RACE_CATEGORIES,
    INVALID_RACE = int.MaxValue
}
