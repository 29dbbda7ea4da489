/*
 * Wraps an initially empty list of issue rows; State_Issues_List_Panel turns each row into one UI
 * item.
 */
using System.Collections.Generic;

public class State_Issues_List_Info
{
    public List<State_Issues_List_Item_Info> infoList = new List<State_Issues_List_Item_Info>();
}
