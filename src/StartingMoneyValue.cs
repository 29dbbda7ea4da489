/// <summary>
/// The same five level names as StartingMoneyDollarValue, numbered 1 to 5 instead of dollars.
/// </summary>
public enum StartingMoneyValue
{
    poor = 1,
    frugal = 2,
    average = 3,
    rich = 4,
    tycoon = 5
}
