/*
 * Plain data for one level row: icon, label and its effect strings.
 */
using UnityEngine;
using UnityEngine.UI;


public class BuildHQ_Level_Item_Info 
{
    public Sprite Icon;
    public string Label;
    /// <summary>
    /// Starts as three null entries, and SetInfo counts all of them as effects to show.
    /// </summary>
    public string[] effects = new string[3];
}
