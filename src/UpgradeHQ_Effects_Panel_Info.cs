/// <summary>
/// Holds the effect strings for one HQ type and must be non-null when passed to the effects panel.
/// </summary>
public class UpgradeHQ_Effects_Panel_Info
{
    public string[] Labels;
}
