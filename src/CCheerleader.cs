/*
 * An activist that, while enabled, adds CHEERLEADER_EFFECT to its owner's enthusiasm bonus in the
 * state it is in.
 */
using System;

[Serializable]
public class CCheerleader : CPoliticalActivist
{
	private int m_ulCurState;

	public CCheerleader()
	{
		m_ulCurState = int.MaxValue;
		SetType(1);
		m_strName = "Cheerleader";
	}

	public override bool Enable(bool bEnable)
	{
		CPlayerInfo player = World.g_World.GetPlayer(GetOwner());
		if (bEnable)
		{
			// The state is remembered here, so disabling removes the bonus from that same state
			// even if the activist's state has changed since.
			m_ulCurState = GetState();
			player.AdjustPoliticalPosition(Constants.IS_ENTHUSIASMBONUS, m_ulCurState, Constants.CHEERLEADER_EFFECT);
		}
		else
		{
			player.AdjustPoliticalPosition(Constants.IS_ENTHUSIASMBONUS, m_ulCurState, 0f - Constants.CHEERLEADER_EFFECT);
		}
		return true;
	}

	public override string GetDescription()
	{
		return string.Format(base.GetDescription(), Constants.CHEERLEADER_EFFECT);
	}
}
