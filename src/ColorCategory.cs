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
