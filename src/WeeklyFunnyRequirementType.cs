/// <summary>
/// Requirement kinds start with NONE at 0; COUNT, at 10, counts every member before it, NONE
/// included.
/// </summary>
public enum WeeklyFunnyRequirementType
{
    NONE,
    weeksRemaining,
    isWinningElectoral,
    isLosingElectoral,
    isWinningPopular,
    isLosingPopular,
    fundsLeft,
    fundsSpent,
    ideologySpent,
    isInState,
    COUNT
}
