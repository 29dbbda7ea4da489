/// <summary>
/// Four fund categories 0 to 3; STARTINGFUNDS_CATEGORIES, at 4, counts them; invalid is
/// int.MaxValue.
/// </summary>
public enum StartingFundsCategories
{
    STARTINGFUNDS_50,
    STARTINGFUNDS_100,
    STARTINGFUNDS_150,
    STARTINGFUNDS_200,
    STARTINGFUNDS_CATEGORIES,
    INVALID_ECONOMY_CATEGORY = int.MaxValue
}
