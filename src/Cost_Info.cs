/*
 * Holds an action's stamina, money and monthly cost, each paired with a display label, and checks
 * whether the current player can pay it. Money here is kept at 1000 times the scale of the
 * player's own money count.
 */
using UnityEngine;

public class Cost_Info
{
    #region Member Data
    public LabelValuePair<int> Stamina = new LabelValuePair<int>{Label = "Stamina", Value = 0};
    public LabelValuePair<int> Money = new LabelValuePair<int>{Label = "Money", Value = 1000};
    public LabelValuePair<int> Recurring = new LabelValuePair<int>{Label = "Monthly", Value = 0};
    #endregion

	#region Methods
	/// <summary>
	/// By default only stamina is checked; money counts only when bIgnoreMoney is false. The
	/// player's money is compared with Money.Value / 1000, so the default 1000 needs a player money
	/// of at least 1.
	/// </summary>
	public bool CanLocalPlayerAffordThis(bool bIgnoreMoney = true)
	{
		CPlayerInfo pInfo = World.g_World.GetCurrentPlayer();

        // Check money
        if(!bIgnoreMoney && (pInfo.GetMoney() < Money.Value / 1000f))
        {
            return false;
        }

        // Check energy
        if(pInfo.GetCurrentStamina() < Stamina.Value)
        {
            return false;
        }
        
        return true;
	}
	#endregion // Methods
}
