/*
 * One item of HireOperative_PoliticalCapitalInfo.itemArray: an icon, a count and a weekly cost.
 */
using UnityEngine;

public class HireOperative_PoliticalCapitalItemInfo
{
    public Sprite Icon;
    public int Count;
    public int WeeklyCost;
}
