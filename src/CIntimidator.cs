/*
 * An activist that, while enabled, adds INTIMIDATOR_EFFECT to the opposing player's enthusiasm
 * bonus in its state. Its description shows the effect negated.
 */
using System;

[Serializable]
public class CIntimidator : CPoliticalActivist
{
	private int m_ulCurState;

	public CIntimidator()
	{
		m_ulCurState = int.MaxValue;
		m_strName = "Intimidator";
		SetType(4);
	}

	public override bool Enable(bool bEnable)
	{
		// 1 - owner selects the other player, with players numbered 0 and 1.
		CPlayerInfo player = World.g_World.GetPlayer(1 - GetOwner());
		if (bEnable)
		{
			m_ulCurState = GetState();
			player.AdjustPoliticalPosition(Constants.IS_ENTHUSIASMBONUS, m_ulCurState, Constants.INTIMIDATOR_EFFECT);
		}
		else
		{
			player.AdjustPoliticalPosition(Constants.IS_ENTHUSIASMBONUS, m_ulCurState, 0f - Constants.INTIMIDATOR_EFFECT);
		}
		return true;
	}

	public override string GetDescription()
	{
		return string.Format(base.GetDescription(), 0f - Constants.INTIMIDATOR_EFFECT);
	}
}
