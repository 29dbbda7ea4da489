/*
 * Copies an UpgradeHQ_Bonus_Info into four Text fields: the money label and value, and the
 * enthusiasm label and value.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeHQ_Bonus_Panel : MonoBehaviour
{
    public Text MoneyLabel;
    public Text MoneyValue;
    public Text EnthusiasmLabel;
    public Text EnthusiasmValue;

    public void UpdatePanel(UpgradeHQ_Bonus_Info bonus_info)
    {
        MoneyLabel.text = bonus_info.Money.Label;
        StringBuilder moneyVal = new StringBuilder().AppendFormat("{0:C0}", bonus_info.Money.Value);
        // Money is displayed as a plain integer, so 30000 shows as "30000" with no currency sign.
        MoneyValue.text = bonus_info.Money.Value.ToString();

        EnthusiasmLabel.text = bonus_info.Enthusiasm.Label;
        EnthusiasmValue.text = bonus_info.Enthusiasm.Value; 
    }
}
