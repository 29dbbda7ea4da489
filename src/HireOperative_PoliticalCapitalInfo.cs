using UnityEngine;

public class HireOperative_PoliticalCapitalInfo
{
    public int Total;
    public int WeeklyCost;
    /// <summary>
    /// Must not be null, since HireOperative_PoliticalCapital_Panel reads its Length.
    /// </summary>
    public HireOperative_PoliticalCapitalItemInfo[] itemArray;
}
