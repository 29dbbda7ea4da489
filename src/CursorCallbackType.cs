/// <summary>
/// Names the kinds of mouse event a cursor callback can target, with Any placed last.
/// </summary>
public enum CursorCallbackType
{
	MouseEnter,
	MouseExit,
	MouseDown,
	MouseClick,
	MouseDoubleClick,
    MouseRightClick,
	Any
};
