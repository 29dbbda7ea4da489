using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Container object for all the ideologies.  Ideologies are shared across parties, and are purchased
/// by spending points.  This is the first tab of the organization screen.
/// </summary>
[Serializable]
[XmlRoot("IdeologyTree")]
public class IdeologyTree
{
	////////
	// Xml Elements
	////////
	
	/// <summary>Key used to reference this specific tree.</summary>
	[XmlElement("InternalName")]
	public string m_strInternalID;

	/// <summary>Localized name when displayed for players.</summary>
	[XmlElement("DisplayName")]
	public string m_strDisplayName;

	/// <summary>Path to the image used when referring to this Tree.</summary>
	[XmlElement("IconImage")]
    public string m_strImagePath;

	/// <summary>Localized description of what this Tree is all about when displayed.</summary>
	[XmlElement("Description")]
	public string m_strIdeologyTreeDesc;

	/// <summary>Contained list of ideologies.</summary>
	[XmlArray("Ideologies"), XmlArrayItem("Ideology")]
	public List<Ideology> m_aIdeologies;


    ////////
	// Information Methods
	////////
	
	/// <summary>Accessor for InternalName</summary>
	public string GetID()
	{
		// Returns the key that FindIdeologyIndex and GetIdeology(string) match against, so the
		// comparison is exact and case-sensitive.
		return m_strInternalID;
	}

	/// <summary>Accessor for DisplayName</summary>
	public string GetDisplayName()
	{
		return m_strDisplayName;
	}

	/// <summary>Accessor for Description</summary>
	public string GetDescription()
	{
		return m_strIdeologyTreeDesc;
	}

	/// <summary>Accessor for IconImage</summary>
	public Sprite GetImage()
	{
		return AssetBundleManager.LoadAsset<Sprite>(m_strImagePath, "uiassets");
	}

	/// <summary>Accessor for all ideologies list</summary>
	public List<Ideology> GetIdeologies()
	{
		return m_aIdeologies;
	}

	/// <summary>
	/// Return the index of the ideology with the identifier matching, returning -1 otherwise.
	/// </summary>
	public int FindIdeologyIndex(string ideologyID)
	{
		// FindIndex yields -1 when nothing matches, and GetIdeology(int) turns that -1 into null.
		return m_aIdeologies.FindIndex(x => x.GetID() == ideologyID);
	}

	/// <summary>
	/// Return the Ideology with the matching ideologyID, or null if it was not found.
	/// </summary>
	public Ideology GetIdeology(string ideologyID)
	{
		int index = FindIdeologyIndex(ideologyID);
		return GetIdeology( index );
	}
	
	/// <summary>
	/// Return the Ideology with the matching index, or null if it was not found.
	/// </summary>
	public Ideology GetIdeology(int index)
	{
		// Both a negative index (including -1 from a failed lookup) and one past the end return
		// null instead of throwing.
		if( index >= 0 && index < m_aIdeologies.Count )
		{
			return m_aIdeologies[index];
		}
		return null;
	}

	/// <summary>
	/// Return all descendents to this ideology.  If includeSelf is set to true, that variable is included.
	/// </summary>
	public List<Ideology> GetAllDescendents(string ideologyID, bool includeSelf = false)
	{
		List<Ideology> output = new List<Ideology>();
		Ideology ideology = GetIdeology(ideologyID);
		if (includeSelf) output.Add(ideology);
		if (ideology != null)
		{
			// Child lists are filled by CalculateBaseData, so this returns nothing below the start
			// node until that has run. An ideology reachable through two parents is listed once
			// per path.
			foreach (string child in ideology.GetChildIdeologies())
				output.AddRange(GetAllDescendents(child, true));
		}
		return output;
	}

	/// <summary>
	/// Return all ancestors to this ideology.  If includeSelf is set to true, that variable is included.
	/// </summary>
	public List<Ideology> GetAllAncestors(string ideologyID, bool includeSelf = false)
	{
		List<Ideology> output = new List<Ideology>();
		Ideology ideology = GetIdeology(ideologyID);
		if (includeSelf) output.Add(ideology);
		if (ideology != null)
		{
			// Walks prerequisite IDs upward; an ancestor shared by several branches is listed once
			// for each branch that reaches it.
			foreach (string ancestor in ideology.m_astrPrerequisites)
				output.AddRange(GetAllAncestors(ancestor, true));
		}
		return output;
	}

	/// <summary>
	/// Do some postprocessing on the ideologies, calculating data that cannot be set in XML.
	/// </summary>
	public void CalculateBaseData()
	{
		// Calculate level depth
		for (int i = 0; i < m_aIdeologies.Count; i++)
		{
			// Depth must be known before the cost-increase defaults below, which are chosen by
			// depth.
			CalculateDepth(m_aIdeologies[i].GetID());

			// int.MaxValue is the field initializer, so it means PointsCost was absent from the
			// XML; such entries default to 1.
			if (m_aIdeologies[i].m_iBasePointsCost == int.MaxValue)
				m_aIdeologies[i].m_iBasePointsCost = 1;

			// Same sentinel for the increase. Defaults are +2 for roots, 0 at depth one, -2
			// deeper. Example: a root with base 1 after 3 purchases costs 1 + 3*2 = 7.
			if (m_aIdeologies[i].m_iCostIncreasePer == int.MaxValue)
			{
				if (m_aIdeologies[i].GetTreeDepth() == 0)
					m_aIdeologies[i].m_iCostIncreasePer = 2;
				else if (m_aIdeologies[i].GetTreeDepth() == 1)
					m_aIdeologies[i].m_iCostIncreasePer = 0;
				else
					m_aIdeologies[i].m_iCostIncreasePer = -2;
			}

			// Child lists are built by inverting prerequisite lists. Unknown prerequisite IDs are
			// skipped, and running this pass a second time would append every child again.
			for ( int j=0; j<m_aIdeologies[i].m_astrPrerequisites.Count; j++ )
			{
				Ideology prereq = GetIdeology(m_aIdeologies[i].m_astrPrerequisites[j]);
				if (prereq != null)
					prereq.AddChildIdeology(m_aIdeologies[i].GetID());
			}
		}
	}

    /// <summary>
    /// Calculate the depth of the ideology in the tree, which is the maximum depth of its ancestors
    /// plus one, or one if there are no prereqs.  Mostly for display purposes, performs some recursion.
    /// </summary>
	public int CalculateDepth(string ideologyTag)
	{
		// An unknown tag returns -1, so a prerequisite that does not exist adds 0 to its
		// dependent's depth.
		Ideology ideology = GetIdeology(ideologyTag);
		if (ideology == null)
			return -1;
		// m_iDepth caches the result; int.MaxValue marks it as not yet computed.
		if (ideology.m_iDepth != int.MaxValue)
			return ideology.m_iDepth;

		if (ideology.m_astrPrerequisites == null)
			return 0;
		
		int result = 0;
		if (ideology.m_astrPrerequisites != null)
		{
			// Depth is the longest prerequisite chain. No prerequisites gives 0; prerequisites at
			// depths 0 and 2 give max(1, 3) = 3.
			foreach (string preReqTag in ideology.m_astrPrerequisites)
				result = Mathf.Max(result, CalculateDepth(preReqTag) + 1);
		}
		
		ideology.m_iDepth = result;
		return result;
	}
}
