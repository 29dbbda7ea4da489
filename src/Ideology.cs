using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Class handling a single ideology.  Ideologies are bits of political philosophy that
/// are applicable to any campaign, but are only accessible when playing a relevant party.
/// The order they were acquired in is the order the resulting special effects are applied.
/// They can be purchased by spending points, and are displayed in the first Tab of the
/// organization screen.
/// </summary>
[Serializable]
public partial class Ideology
{
    ////////
	// Xml Elements
	////////
	
	/// <summary>Key used to reference this specific Ideology.</summary>
	[XmlElement("InternalName")]
	public string m_strInternalID;

	/// <summary>Name displayed when we've chosen the "For" position in an issue associated with this Ideology</summary>
	[XmlElement("DisplayNameFor")]
	public string m_strDisplayNameFor;

	/// <summary>Name displayed when we've chosen the "Against" position in an issue associated with this Ideology</summary>
	[XmlElement("DisplayNameAgainst")]
	public string m_strDisplayNameAgainst;

	/// <summary>A short description of what specifically this Ideology focuses on, displayed when picking it.</summary>
	[XmlElement("Description")]
	public string m_strIdeologyDescription;

	/// <summary>Path to the associated icon.  Used in multiple UI elements.</summary>
	[XmlElement("IconImage")]
	public string m_strImagePath;
	
	/// <summary>The position the node is displayed in the tree.</summary>
	[XmlElement("ScreenPlacement")]
	public Position m_Position;

	/// <summary>The color of the associated node screen border and arrows leading to it.</summary>
	[XmlElement("IdeologyColor")]
	public ColorCategory m_ColorCategory;

	/// <summary>A list of requirements for purchasing this ideology.</summary>
	[XmlArray("Prerequisites"), XmlArrayItem("Prerequisite")]
	public List<string> m_astrPrerequisites;

	/// <summary>A list of children associated with this node.  Generated, not set, in postprocessing.</summary>
	[XmlIgnore()]
	public List<string> m_astrChildIdeologies;

	/// <summary>How much points it takes to purchase this Ideology.</summary>
	[XmlElement("PointsCost")]
	public int m_iBasePointsCost = int.MaxValue;

	/// <summary>How much the cost changes for each ideology already purchased.</summary>
	[XmlElement("CostIncreasePerPurchasedIssue")]
	public int m_iCostIncreasePer = int.MaxValue;
	
	/// <summary>The depth of the node.  Calculated at run time.</summary>
	[XmlIgnore()]
	public int m_iDepth = int.MaxValue;

	/// <summary>A list of side effects that choosing this ideology has, applied in order.</summary>
	[XmlArray("IssueEffects"), XmlArrayItem("IssueEffect")]
	public List<IdeologyIssueEffect> m_aIssueEffects;

	
	////////
	// Information Methods
	////////
	
	/// <summary>Accessor for InternalName</summary>
	public string GetID()
	{
		return m_strInternalID;
	}

	/// <summary>Accessor for the name displayed when choosing a position on an issue which is affected by this ideologys.</summary>
	public string GetDisplayNameFor()
	{
		return m_strDisplayNameFor;
	}
	
	/// <summary>Accessor for the name displayed when choosing a position on an issue which is affected by this ideologys.</summary>
	public string GetDisplayNameAgainst()
	{
		// A null or empty Against name falls back to the For name, so XML may omit it.
		if (m_strDisplayNameAgainst == null || m_strDisplayNameAgainst == "")
			return m_strDisplayNameFor;
		return m_strDisplayNameAgainst;
	}

	/// <summary>
	/// Returns the description associated with this ideology.  If the ideology doesn't have a description,
	/// try and find a description associated with the first issue we have an effect on.
	/// </summary>
	public string GetDescription()
	{
		if (m_strIdeologyDescription != null && m_strIdeologyDescription != "")
			return m_strIdeologyDescription;
		
		// Fallback uses the first effect whose issue exists on the map and has a non-empty
		// description; otherwise it returns an empty string.
		CMapInfo mapInfo = DataManager.GetMapInfo();
		if (mapInfo != null && mapInfo.GetNumIssues() != 0)
		{
			for (int i = 0; i < GetNumIdeologyEffects(); i++)
			{
				string issueTag = GetIdeologyEffect(i).GetIssueTag();
				CIssue issue = mapInfo.GetIssue(issueTag);
				if (issue != null && issue.GetDescription() != null && issue.GetDescription() != "")
					return issue.GetDescription();
			}
		}

		return "";
	}

	/// <summary>Accessor for IconImage</summary>
	public Sprite GetImage()
	{
		return AssetBundleManager.LoadAsset<Sprite>(m_strImagePath, "uiassets");
	}

	/// <summary>Accessor for depth in tree</summary>
	public int GetTreeDepth()
	{
		return m_iDepth;
	}

	/// <summary>
	/// Accessor for BasePointsCost.  Gets the base cost of this ideology if nothing about it has been purchased yet.
	/// </summary>
	public int GetBasePointsCost()
	{
		return m_iBasePointsCost;
	}

	/// <summary>Gets the points cost of this ideology, based on the number it's been purchased.</summary>
	public int GetPointsCost( int previousPurchases = -1 )
	{
		// -1 means use the world's current purchase count; pass an explicit count to preview other
		// states.
		if( previousPurchases == -1 )
			previousPurchases = World.g_World.GetNumIdeologiesPurchased();

		// The result is not clamped. Example: base 5, increase -2, 2 prior purchases gives 5 +
		// 2*(-2) = 1; more purchases can reach zero or below.
		return m_iBasePointsCost + (previousPurchases * m_iCostIncreasePer);
	}

	/// <summary>Accessor for CostIncreasePer</summary>
	public int GetCostIncreasePerPurchase()
	{
		return m_iCostIncreasePer;
	}

	/// <summary>Accessor for Position</summary>
	public Vector2 GetPosition()
	{
		return m_Position.GetPosition();
	}

	/// <summary>Accessor for IdeologyEffects</summary>
	public List<IdeologyIssueEffect> GetIdeologyEffects()
	{
		return m_aIssueEffects;
	}

	/// <summary>Returns the number of IdeologyEffects associated with this ideology.</summary>
	public int GetNumIdeologyEffects()
	{
		return m_aIssueEffects.Count;
	}

	/// <summary>Accessor for child ideologies</summary>
	public List<string> GetChildIdeologies()
	{
		// The list is created lazily, so callers never get null even before any child has been
		// added.
		if (m_astrChildIdeologies == null) m_astrChildIdeologies = new List<string>();
		return m_astrChildIdeologies;
	}

	/// <summary>Manually add a child ideology</summary>
	public void AddChildIdeology(string ideologyTag)
	{
		if (m_astrChildIdeologies == null) m_astrChildIdeologies = new List<string>();
		m_astrChildIdeologies.Add(ideologyTag);
	}
	
	/// <summary>Retutns a boolean that describes if the specified player meets all the prereqs to purchase this issue.</summary>
	public bool PlayerMeetsPrerequisites(CPlayerInfo pPlayer)
	{
		// Every listed prerequisite must be owned; an empty list passes.
		for (int i = 0; i < m_astrPrerequisites.Count; i++)
		{
			if (!pPlayer.HasPurchasedIdeology(m_astrPrerequisites[i]))
				return false;
		}
		return true;
	}

	/// <summary>Returns the IdeologyEffect with the matching index, or null if it was not found.</summary>
	public IdeologyIssueEffect GetIdeologyEffect(int index)
	{
		if( index >= 0 && index < m_aIssueEffects.Count )
		{
			return m_aIssueEffects[index];
		}
		return null;
	}
	
	/// <summary>
	/// Apply the effects of this ideology to the player who purchased. Enthusiasm changes are applied literally,
	/// and the position changes are applied through IssueStanceOnTopic.  These values can be negative.
	/// </summary>
	public void ApplyEffects(int iPurchaser)
	{
		CPlayerInfo purchaser = World.g_World.GetPlayer(iPurchaser);
		// The opponent index 1-iPurchaser assumes exactly two players, indexed 0 and 1.
		CPlayerInfo opponent = World.g_World.GetPlayer(1-iPurchaser);
		foreach (IdeologyIssueEffect effect in m_aIssueEffects)
		{
			// An effect whose issue is not on the current map is skipped entirely, including its
			// enthusiasm changes.
			CIssue issue = CMap.g_CMap.GetIssue(effect.GetIssueTag());
			if (issue == null)
				continue;
			
			purchaser.AdjustNationalEnthusiasm(effect.GetEnthusiasmChange(true));
			opponent.AdjustNationalEnthusiasm(effect.GetEnthusiasmChange(false));
			
			purchaser.AdjustPoliticalPosition(issue.GetTag(), int.MaxValue, effect.GetIssueStanceModifier(true));
			
			// Categories 0 to 2 are the Democrat, Republican and Independent groups (see
			// GetNationalImportanceChange). Each group also gets the category-3 national change;
			// for example, national 2 and Democrat 1 adds 3 for Democrats.
			for (int i = 0; i < 3; i++)
			{
				World.g_World.AdjustNationalIdeologyModifier(issue.GetTag(), i, effect.GetNationalImportanceChange(i) + effect.GetNationalImportanceChange(3));
				// The ad bonus is added to every group once per effect.
				World.g_World.AdjustNationalIdeologyAdEnthusiasmBonus(issue.GetTag(), i, effect.GetAdEnthusiasmScale());
			}
		}
	}

	/// <summary>
	/// Construct and return a string describing the effects of this purchase.
	/// </summary>
	public string BuildStatsString()
	{
		StringBuilder Builder = new StringBuilder();
		Builder.Clear();
		// Effects whose issue is unknown to the world add no lines, so the text can be empty. Each
		// line ends in CRLF.
		for( int nIndex = 0; nIndex < m_aIssueEffects.Count; ++nIndex )
		{
			if( World.g_World.GetIssue(m_aIssueEffects[nIndex].GetIssueTag()) != null )
			{
				if( m_aIssueEffects[nIndex].m_iNationalImportanceChange != 0 )
				{
					Builder.Append( "National Importance Change: +" );
					Builder.Append( m_aIssueEffects[nIndex].m_iNationalImportanceChange );
					Builder.Append( "\r\n" );
				}
				if( m_aIssueEffects[nIndex].m_iDemNationalImportanceChange != 0 )
				{
					Builder.Append( "Democrat Importance Change: +" );
					Builder.Append( m_aIssueEffects[nIndex].m_iDemNationalImportanceChange );
					Builder.Append( "\r\n" );
				}
				if( m_aIssueEffects[nIndex].m_iRepNationalImportanceChange != 0 )
				{
					Builder.Append( "Republican Importance Change: +" );
					Builder.Append( m_aIssueEffects[nIndex].m_iRepNationalImportanceChange );
					Builder.Append( "\r\n" );
				}
				if( m_aIssueEffects[nIndex].m_iIndyNationalImportanceChange != 0 )
				{
					Builder.Append( "Independent Importance Change: +" );
					Builder.Append( m_aIssueEffects[nIndex].m_iIndyNationalImportanceChange );
					Builder.Append( "\r\n" );
				}
				if( m_aIssueEffects[nIndex].m_iIssueStanceModifierPurchaser != 0 )
				{
					Builder.Append( "Change to Stance: +" );
					Builder.Append( m_aIssueEffects[nIndex].m_iIssueStanceModifierPurchaser );
					Builder.Append( "\r\n" );
				}
				if( m_aIssueEffects[nIndex].m_iEnthusiasmIncreasePurchaser != 0 )
				{
					Builder.Append( "National Enthusiasm Bonus: +" );
					Builder.Append( m_aIssueEffects[nIndex].m_iEnthusiasmIncreasePurchaser );
					Builder.Append( "%\r\n" );
				}
				if( m_aIssueEffects[nIndex].m_iEnthusiasmIncreaseOpponent != 0 )
				{
					Builder.Append( "Opponent Enthusiasm Bonus: +" );
					Builder.Append( m_aIssueEffects[nIndex].m_iEnthusiasmIncreaseOpponent );
					Builder.Append( "%\r\n" );
				}
				if( m_aIssueEffects[nIndex].m_iAdEnthusiasmScale != 0 )
				{
					Builder.Append( "New Ad Enthusiasm Bonus: +" );
					// The scale is a fraction shown as a percentage: 0.25 displays as 25%.
					Builder.Append( m_aIssueEffects[nIndex].m_iAdEnthusiasmScale*100 );
					Builder.Append( "%\r\n" );
				}
			}
		}
		return Builder.ToString();
	}

	/// <summary>
	/// Construct and return a string describing the national effects of this purchase.
	/// </summary>
	public string BuildStatsString_National()
	{
		StringBuilder Builder = new StringBuilder();
		Builder.Clear();
		// bAppended places CRLF between entries only, so the text has no trailing line break.
		bool bAppended = false;
		for( int nIndex = 0; nIndex < m_aIssueEffects.Count; ++nIndex )
		{
			if( World.g_World.GetIssue(m_aIssueEffects[nIndex].GetIssueTag()) != null )
			{
				if( m_aIssueEffects[nIndex].m_iNationalImportanceChange != 0 )
				{
					if( bAppended == true )
					{
						Builder.Append( "\r\n" );
					}
					Builder.Append( "+" );
					Builder.Append( m_aIssueEffects[nIndex].m_iNationalImportanceChange );
					Builder.Append( " Issue Importance" );
					bAppended = true;
				}
				if( m_aIssueEffects[nIndex].m_iDemNationalImportanceChange != 0 )
				{
					if( bAppended == true )
					{
						Builder.Append( "\r\n" );
					}
					Builder.Append( "+" );
					Builder.Append( m_aIssueEffects[nIndex].m_iDemNationalImportanceChange );
					Builder.Append( " Democrat Importance" );
					bAppended = true;
				}
				if( m_aIssueEffects[nIndex].m_iRepNationalImportanceChange != 0 )
				{
					if( bAppended == true )
					{
						Builder.Append( "\r\n" );
					}
					Builder.Append( "+" );
					Builder.Append( m_aIssueEffects[nIndex].m_iRepNationalImportanceChange );
					Builder.Append( " Republican Importance" );
					bAppended = true;
				}
				if( m_aIssueEffects[nIndex].m_iIndyNationalImportanceChange != 0 )
				{
					if( bAppended == true )
					{
						Builder.Append( "\r\n" );
					}
					Builder.Append( "+" );
					Builder.Append( m_aIssueEffects[nIndex].m_iIndyNationalImportanceChange );
					Builder.Append( " Independent Importance" );
				}
			}
		}
		return Builder.ToString();
	}

	/// <summary>
	/// Construct and return a string describing the effects of this purchase on the purchaser.
	/// </summary>
	public string BuildStatsString_Purchaser()
	{
		StringBuilder Builder = new StringBuilder();
		Builder.Clear();
		// Here bAppended is set only by the stance entry; the separator goes before an enthusiasm
		// entry only when a stance entry precedes it.
		bool bAppended = false;
		for( int nIndex = 0; nIndex < m_aIssueEffects.Count; ++nIndex )
		{
			if( World.g_World.GetIssue(m_aIssueEffects[nIndex].GetIssueTag()) != null )
			{
				if( m_aIssueEffects[nIndex].m_iIssueStanceModifierPurchaser != 0 )
				{
					Builder.Append( "+" );
					Builder.Append( m_aIssueEffects[nIndex].m_iIssueStanceModifierPurchaser );
					Builder.Append( " Issue Stance" );
					bAppended = true;
				}
				if( m_aIssueEffects[nIndex].m_iEnthusiasmIncreasePurchaser != 0 )
				{
					if( bAppended == true )
					{
						Builder.Append( "\r\n" );
					}
					Builder.Append( "+" );
					Builder.Append( m_aIssueEffects[nIndex].m_iEnthusiasmIncreasePurchaser );
					Builder.Append( "% Voter Enthusiasm" );
				}
			}
		}
		return Builder.ToString();
	}

	/// <summary>
	/// Construct and return a string describing the effects of this purchase on the opponent.
	/// </summary>
	public string BuildStatsString_Opponent()
	{
		StringBuilder Builder = new StringBuilder();
		Builder.Clear();
		// This lists only the opponent enthusiasm of effects whose issue exists; empty when none
		// does.
		for( int nIndex = 0; nIndex < m_aIssueEffects.Count; ++nIndex )
		{
			if( World.g_World.GetIssue(m_aIssueEffects[nIndex].GetIssueTag()) != null )
			{
				if( m_aIssueEffects[nIndex].m_iEnthusiasmIncreaseOpponent != 0 )
				{
					Builder.Append( "+" );
					Builder.Append( m_aIssueEffects[nIndex].m_iEnthusiasmIncreaseOpponent );
					Builder.Append( "% Voter Enthusiasm" );
				}
			}
		}
		return Builder.ToString();
	}
}
