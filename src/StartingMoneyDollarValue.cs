/// <summary>
/// Dollar amounts rise by 500 per level, from poor at 2000 to tycoon at 4000.
/// </summary>
public enum StartingMoneyDollarValue
{
    poor = 2000,
    frugal = 2500,
    average = 3000,
    rich = 3500,
    tycoon = 4000
}
