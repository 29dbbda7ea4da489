/// <summary>
/// Holds the money and enthusiasm label-value pairs for the bonus panel, with defaults of 0 and
/// "Moderate".
/// </summary>
public class UpgradeHQ_Bonus_Info
{
    public LabelValuePair<int> Money = new LabelValuePair<int>() { Label = "Money", Value = 0 };
    public LabelValuePair<string> Enthusiasm = new LabelValuePair<string>() { Label = "Enthusiasm", Value = "Moderate" };
} 
