// The node colours of the ideology tree live in Ideology, as Ideology.ColorCategory.
public partial class Ideology
{
public enum ColorCategory
{
    Blue,
    Green,
    Red,
    Yellow,
    Purple,
    /// <summary>
    /// Count of colors, 5; new colors must be added above it.
    /// </summary>
    Count
};
}
