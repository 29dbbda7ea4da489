/// <summary>
/// Orders ten difficulty levels from easiest at 0 to hardest at 9, with NUM_DIFFICULTY_LEVELS equal
/// to 10.
/// </summary>
public enum DifficultyLevels
{
    DIFFICULTY_CAKEWALK,
    DIFFICULTY_EASY,
    DIFFICULTY_SIMPLE,
    DIFFICULTY_BEGINNER,
    DIFFICULTY_NORMAL,
    DIFFICULTY_CHALLENGING,
    DIFFICULTY_TOUGH,
    DIFFICULTY_PAINFUL,
    DIFFICULTY_CRIPPLING,
    DIFFICULTY_MASOCHISTIC,
    NUM_DIFFICULTY_LEVELS
};
