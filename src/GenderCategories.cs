/// <summary>
/// Numbers two genders 0 and 1; NUM_GENDER_CATEGORIES is 2, and INVALID_GENDER lies outside that
/// range.
/// </summary>
public enum GenderCategories
{
    GENDER_MALE,
    GENDER_FEMALE,
    NUM_GENDER_CATEGORIES,

    INVALID_GENDER = int.MaxValue
};
