/*
 * Plain serializable records used by CPlayerInfo: per-state HQ type, enthusiasm and fundraising
 * count, and per-issue national stance with a fixed 100-slot array of state modifiers.
 */
using UnityEngine;

[System.Serializable]
public class PlayerStateData
{
	public int iHQType; //See HQ_TYPES
	public float fEnthusiasm;
	public int iNumTimesFundsRaised;

	public PlayerStateData()
	{
		iHQType = 0;
		fEnthusiasm = 0;
		iNumTimesFundsRaised = 0;
	}
}

[System.Serializable]
public class IssueStanceData
{
	public float fNational;
	public float[] afStateModifier = new float[100];

	public IssueStanceData()
	{
		afStateModifier = new float[100];
	}

	public IssueStanceData(float fNationalIn)
	{
		fNational = fNationalIn;
		afStateModifier = new float[100];
	}
}
