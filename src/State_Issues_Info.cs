/// <summary>
/// Pairs a title string with the issue list that State_Issues_Panel.UpdatePanel shows, and starts
/// with an empty list.
/// </summary>
public class State_Issues_Info
{
    public string Title;
    public State_Issues_List_Info Issues = new State_Issues_List_Info();
}
