/*
 * Describes one game effect loaded from XML, whose target and type arrive as strings. They are
 * turned into enums on first request, and the enums' Size member serves both as the not-yet-parsed
 * marker and as the result for an unrecognised string. The value, multiplier and string value are
 * passed through unchanged for callers to interpret according to the type.
 */
using System.Xml.Serialization;

[System.Serializable]
[XmlRoot( "Modifier" )]
public class CModifier
{
	public ModifierTarget GetTarget()
	{
		// Because an unmatched string also yields Size, an unknown target is parsed again on every
		// call. For example "world" in lower case never matches, since the comparison is
		// case-sensitive.
		if( m_eTarget == ModifierTarget.Size )
		{
			m_eTarget = StringToTarget( m_strTarget );
		}
		return m_eTarget;
	}
	public ModifierType GetModifierType()
	{
		if( m_eType == ModifierType.Size )
		{
			m_eType = StringToType( m_strType );
		}
		return m_eType;
	}
	public string GetStringValue()
	{
		return m_strValue;
	}
	public float GetValue()
	{
		return m_fValue;
	}
	public float GetMultiplier()
	{
		return m_fMultiplier;
	}

	// Converts string versions of modifier target into the actual enum value.
	public static ModifierTarget StringToTarget( string sz )
	{
		// Comparison is exact and case-sensitive, and null input falls through to Size.
		if( sz == "World" )
		{
			return ModifierTarget.WORLD;
		}
		if( sz == "Player" )
		{
			return ModifierTarget.PLAYER;
		}
	
		return ModifierTarget.Size;
	}

	// The same but for modifier type.
	public static ModifierType StringToType( string sz )
	{
		if( sz == "AdjustStateImportance" )
		{
			return ModifierType.ADJUST_STATE_IMPORTANCE;
		}
		if( sz == "AdjustStatePosition" )
		{
			return ModifierType.ADJUST_STATE_POSITION;
		}
		if( sz == "AdjustTreasury" )
		{
			return ModifierType.ADJUST_TREASURY;
		}
		if( sz == "AdjustPlayerStat" )
		{
			return ModifierType.ADJUST_PLAYER_STAT;
		}
		if( sz == "AdjustIssueScore" )
		{
			return ModifierType.ADJUST_ISSUE_SCORE;
		}
		if( sz == "AdjustStamina" )
		{
			return ModifierType.ADJUST_STAMINA;
		}
		if (sz == "AdjustStaminaTemporary")
		{
			return ModifierType.ADJUST_STAMINA_TEMPORARY;
		}
		if ( sz == "AdjustFundraising" )
		{
			return ModifierType.ADJUST_FUND_RAISING;
		}
		if (sz == "AdjustCredibility")
		{
			return ModifierType.ADJUST_CREDIBILITY;
		}
		if (sz == "AdjustOpponentNationalEnthusiasm")
		{
			return ModifierType.ADJUST_OPPONENT_NAT_ENTHUSIASM;
		}
		if (sz == "AdjustEnthusiasm")
		{
			return ModifierType.ADJUST_ENTHUSIASM;
		}
		if (sz == "AdjustOpponentEnthusiasm")
		{
			return ModifierType.ADJUST_OPPONENT_ENTHUSIASM;
		}
		if ( sz == "GiveOperative" )
		{
			return ModifierType.GIVE_OPERATIVE;
		}
		if ( sz == "AdjustIdeologyPoints" )
		{
			return ModifierType.ADJUST_IDEOLOGY;
		}

		// Any string not listed above, including null, maps to Size.
		return ModifierType.Size;
	}

	[XmlElement("Target")]
	public string m_strTarget;

	[XmlElement("Type")]
	public string m_strType;

	[XmlElement("StringValue")]
	public string m_strValue;	// Holds random string data as needed

	[XmlElement("Value")]
	public float m_fValue;		// Any data as needed

	[XmlElement("Multiplier")]
	public float m_fMultiplier;

	/// <summary>
	/// Starts at Size so that the first GetTarget call triggers parsing.
	/// </summary>
	[XmlIgnore]
	private ModifierTarget m_eTarget = ModifierTarget.Size;
	[XmlIgnore]
	private ModifierType m_eType = ModifierType.Size;
}
