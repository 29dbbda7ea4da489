/// <summary>
/// Three view categories 0 to 2, counted by NUM_VIEWS_CATEGORIES; INVALID_VIEW_CATEGORY is
/// int.MaxValue.
/// </summary>
public enum ViewsCategories
{
    VIEWS_LIBERAL,
    VIEWS_MODERATE,
    VIEWS_CONSERVATIVE,
    NUM_VIEWS_CATEGORIES,
    INVALID_VIEW_CATEGORY = int.MaxValue
}
