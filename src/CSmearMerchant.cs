/*
 * A ratings adjustor aimed at the opposing player, with SMEARMERCHANT_EFFECT set on every Enable
 * call.
 */
using System;

[Serializable]
public class CSmearMerchant : CRatingsAdjustor
{
	public CSmearMerchant()
	{
		m_strName = "SmearMerchant";
		SetType(2);
		SetAdjustment(Constants.SPINDOCTOR_EFFECT);
	}

	public override bool Enable(bool bEnable)
	{
		SetAdjustedPlayer(1 - GetOwner());
		SetAdjustment(Constants.SMEARMERCHANT_EFFECT);
		return base.Enable(bEnable);
	}
}
