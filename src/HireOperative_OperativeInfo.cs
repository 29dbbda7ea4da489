using UnityEngine;

/// <summary>
/// One operative type as shown in the hire popup; Cost is in thousands, like the player's money.
/// </summary>
public class HireOperative_OperativeInfo
{
    public PA_TYPE Type;
    public Sprite Icon;
    public Sprite Info_Image;
    public string Label;
    public int Cost;
    public bool Can_Afford;
    public string Description;
    public string Effect;
}
