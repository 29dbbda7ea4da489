/// <summary>
/// Numbers three incumbency cases 0 to 2; INCUMBENCY_CATEGORIES gives their count of 3.
/// </summary>
public enum IncumbencyCategories
{
	INCUMBENCY_INCUMBENT,
	INCUMBENCY_INCUMBENTPARTY,
	INCUMBENCY_OPPONENT,
	INCUMBENCY_CATEGORIES,

	INVALID_INCUMBENCY_CATEGORY = int.MaxValue
}
