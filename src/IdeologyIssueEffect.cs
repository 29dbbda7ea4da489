using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Class handling the bonuses that choosing an ideology provides.  These are normally associated
/// with issue bonuses, either improved enthusiasm or changed positions.
/// </summary>
[Serializable]
public class IdeologyIssueEffect
{
	////////
	// Xml Elements
	////////
	
	/// <summary>Tag linking to the specific Issue we're modifiying.</summary>
	[XmlElement("IssueTag")]
	public string m_strIssueTag;

	/// <summary>Nudges the national importance of this issue.</summary>
	[XmlElement("NationalImportanceChange")]
	public int m_iNationalImportanceChange;
	
	/// <summary>Nudges the Democratic group importance of this issue.</summary>
	[XmlElement("DemNationalImportanceChange")]
	public int m_iDemNationalImportanceChange;

	/// <summary>Nudges the Independent group importance of this issue.</summary>
	[XmlElement("IndyNationalImportanceChange")]
	public int m_iIndyNationalImportanceChange;

	/// <summary>Nudges the Republican group importance of this issue.</summary>
	[XmlElement("RepNationalImportanceChange")]
	public int m_iRepNationalImportanceChange;

	/// <summary>Nudges this candidates position on an issue.</summary>
	[XmlElement("IssueStanceModifierPurchaser")]
	public int m_iIssueStanceModifierPurchaser;

	/// <summary>Nudges the Enthusiasm modifier of this candidates campaign.</summary>
	[XmlElement("EnthusiasmIncreasePurchaser")]
	public int m_iEnthusiasmIncreasePurchaser;

	/// <summary>Nudges the Enthusiasm modifier of the opponents campaign.</summary>
	[XmlElement("EnthusiasmIncreaseOpponent")]
	public int m_iEnthusiasmIncreaseOpponent;
	
	/// <summary>Nudges how powerful Ad Enthusiasm are for this issue, this campaign.</summary>
	[XmlElement("AdEnthusiasmScale")]
	public float m_iAdEnthusiasmScale;

	////////
	// Information Methods
	////////

	/// <summary>Accessor for IssueTag</summary>
	public string GetIssueTag()
	{
		return m_strIssueTag;
	}

	/// <summary>
	/// Accessor for NationalImportanceChange.  We need to control for party affiliation which
	/// adds or subtracts from total score.
	/// </summary>
	public int GetNationalImportanceChange(int partyCategory = 3)
	{
		// Category 0 is Democrat, 1 Republican, 2 Independent and 3 national, the default; any
		// other value yields 0.
		switch (partyCategory)
		{
			case 3:
				return m_iNationalImportanceChange;
			case 0:
				return m_iDemNationalImportanceChange;
			case 2:
				return m_iIndyNationalImportanceChange;
			case 1:
				return m_iRepNationalImportanceChange;
			default:
				return 0;
		}
	}

	/// <summary>Accessor for IssueStanceModifier</summary>
	public int GetIssueStanceModifier(bool forPurchaser = true)
	{
		// Only the purchaser's stance moves; for the opponent this always returns 0.
		if (forPurchaser)
			return m_iIssueStanceModifierPurchaser;
		else
			return 0;
	}

	/// <summary>Accessor for EnthusiasmChange</summary>
	public int GetEnthusiasmChange(bool forPurchaser = true)
	{
		// The opponent value comes from its own field, so a purchase can change the other
		// campaign's enthusiasm.
		if (forPurchaser)
			return m_iEnthusiasmIncreasePurchaser;
		else
			return m_iEnthusiasmIncreaseOpponent;
	}
	
	/// <summary>Accessor for AdEnthusiasmScale</summary>
	public float GetAdEnthusiasmScale()
	{
		// A fraction rather than a whole percentage; the stats text multiplies it by 100.
		return m_iAdEnthusiasmScale;
	}
}
