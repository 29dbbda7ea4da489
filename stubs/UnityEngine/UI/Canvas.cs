// Stand-in for Unity's UI types of namespace UnityEngine: Canvas (draws nothing here) and TextAnchor.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight,
        MiddleLeft, MiddleCenter, MiddleRight,
        LowerLeft, LowerCenter, LowerRight
    }
}
