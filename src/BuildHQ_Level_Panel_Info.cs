/*
 * Data passed to BuildHQ_Level_Panel.UpdatePanel: its texts and per-level row infos.
 */
using UnityEngine;

public class BuildHQ_Level_Panel_Info
{
    public string Label;
    public string Description;
    public BuildHQ_Level_Item_Info[] levelInfoArray;
}
