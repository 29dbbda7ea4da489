/*
 * A ratings adjustor applied to its own owner, with SPINDOCTOR_EFFECT set on every Enable call.
 */
using System;

[Serializable]
public class CSpinDoctor : CRatingsAdjustor
{
	public CSpinDoctor()
	{
		m_strName = "SpinDoctor";
		SetType(3);
		SetAdjustment(Constants.SPINDOCTOR_EFFECT);
	}

	public override bool Enable(bool bEnable)
	{
		SetAdjustedPlayer(GetOwner());
		SetAdjustment(Constants.SPINDOCTOR_EFFECT);
		return base.Enable(bEnable);
	}
}
