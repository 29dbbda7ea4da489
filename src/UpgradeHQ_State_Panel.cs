/*
 * Shows the state name from an UpgradeHQ_State_Panel_Info in a single Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeHQ_State_Panel : MonoBehaviour
{
    public Text UpgradeHQ_State_Label;

    public void UpdatePanel(UpgradeHQ_State_Panel_Info info)
    {
        UpgradeHQ_State_Label.text = info.Label;
    }
}
