/*
 * An activist that adds m_fAdjustmentPercent to one player's operative adjustment in its state on
 * enable, and subtracts it on disable. Subclasses set the player and the amount just before
 * calling Enable.
 */
using System;

[Serializable]
public class CRatingsAdjustor : CPoliticalActivist
{
	private float m_fAdjustmentPercent;

	private int m_ulAdjustedPlayer;

	private bool m_bAdjustsPersonal;

	public void SetAdjustment(float fPercent, bool bAdjustPersonal = false)
	{
		m_fAdjustmentPercent = fPercent;
		m_bAdjustsPersonal = bAdjustPersonal;
	}

	public void SetAdjustedPlayer(int ulPlayer)
	{
		m_ulAdjustedPlayer = ulPlayer;
	}

	public override bool Enable(bool bEnable)
	{
		CPlayerInfo player = World.g_World.GetPlayer(m_ulAdjustedPlayer);
		CState state = CMap.g_CMap.GetState(GetState());
		// Vote info is marked dirty even when the player lookup returns null.
		state.SetVoteInfoDirty(0);
		if (player != null)
		{
			if (bEnable)
			{
				float operativeAdjustments = state.GetOperativeAdjustments(m_ulAdjustedPlayer);
				// The change applies only while the current value is above -(0.1 + player index),
				// which is -0.1 for player 0 and -1.1 for player 1.
				if (operativeAdjustments > -(0.1f + (float)m_ulAdjustedPlayer))
				{
					operativeAdjustments += m_fAdjustmentPercent;
				}
				state.SetOperativeAdjustments(m_ulAdjustedPlayer, operativeAdjustments);
				operativeAdjustments = state.GetOperativeAdjustments(m_ulAdjustedPlayer);
			}
			else
			{
				float operativeAdjustments2 = state.GetOperativeAdjustments(m_ulAdjustedPlayer);
				if (operativeAdjustments2 > -(0.1f + (float)m_ulAdjustedPlayer))
				{
					operativeAdjustments2 -= m_fAdjustmentPercent;
				}
				state.SetOperativeAdjustments(m_ulAdjustedPlayer, operativeAdjustments2);
			}
		}
		return true;
	}

	public override string GetDescription()
	{
		return string.Format(base.GetDescription(), m_fAdjustmentPercent);
	}
}
