/// <summary>
/// Pairs a display label with a value of any type, copied whole on assignment.
/// </summary>
public struct LabelValuePair<T>
{
    public string Label;
    public T Value;
}
