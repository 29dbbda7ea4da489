/*
 * Shows a Cost_Info's labels and values in UI texts, and turns on a warning icon when the money
 * cost exceeds the current player's money. The money and recurring rows are optional and are
 * skipped when their value text is not assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class Cost_Panel : MonoBehaviour
{
    #region Member Data
    public Text StaminaLabel;
    public Text StaminaValue;

    public Text MoneyLabel;
    public Text MoneyValue;

    public Text RecurringLabel;
    public Text RecurringValue;

	public GameObject MoneyWarningIcon;
    #endregion // Member Data

    #region Methods
    public void UpdatePanel(Cost_Info cost_info)
    {
        StaminaLabel.text = cost_info.Stamina.Label;
        StaminaValue.text = cost_info.Stamina.Value.ToString();

        if (MoneyValue != null)
        {
            MoneyLabel.text = cost_info.Money.Label;
            StringBuilder tempSB = new StringBuilder();
            // The C0 format gives the current culture's currency with no decimals, so the raw cost
            // value is shown as a whole currency amount.
            tempSB.AppendFormat("{0:C0}", cost_info.Money.Value);
            MoneyValue.text = tempSB.ToString();

			if (MoneyWarningIcon != null)
			{
				// The player's money is multiplied by 1000 to match the scale of Cost_Info.Money.
				// For example, player money 5 becomes 5000, so a cost of 6000 shows the icon and a
				// cost of 5000 hides it.
				int money = World.g_World.GetCurrentPlayer().GetMoney() * 1000;

				if (cost_info.Money.Value > money)
				{
					MoneyWarningIcon.SetActive(true);
				}
				else
				{
					MoneyWarningIcon.SetActive(false);
				}
			}
        }

        // Both recurring texts must be set before this row is filled.
        if (RecurringValue != null && RecurringLabel != null)
        {
            RecurringLabel.text = cost_info.Recurring.Label;
            StringBuilder tempSB = new StringBuilder();
            tempSB.AppendFormat("{0:C0}", cost_info.Recurring.Value);
            RecurringValue.text = tempSB.ToString();
        }
    }
    #endregion // Methods
}
