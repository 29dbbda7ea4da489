/*
 * Holds the candidates loaded from XML plus custom candidates added at runtime, and hands out one
 * combined list. That list is cached and rebuilt only when it has not been built yet or the dirty
 * flag is set.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
[XmlRoot("PresidentialCandidates")]
public class CCandidateInfoList
{
	[XmlElement("Candidate")]
	public List<CCandidateInfo> m_aCandidatesList;

	[XmlIgnore]
	public bool m_isDirty = false;

	[XmlIgnore]
	public List<CCandidateInfo> m_aCustomCandidates = new List<CCandidateInfo>();

	[XmlIgnore]
	private List<CCandidateInfo> m_aAllCandidates;

	/// <summary>
	/// Indexes only the XML-loaded list, so custom candidates are reachable only through ToList.
	/// </summary>
	public CCandidateInfo GetCandidateInfo( int iIndex )
	{
		return m_aCandidatesList[iIndex];
	}

	public List<CCandidateInfo> ToList()
	{
		// Check if we need to initialise/rebuild the all candidates list
		if ( ( m_aAllCandidates == null ) || ( m_isDirty ) )
		{
			m_aAllCandidates = new List<CCandidateInfo>();
			m_aAllCandidates.AddRange( m_aCandidatesList );
			m_aAllCandidates.AddRange( m_aCustomCandidates );

			// Set the flag to false
			m_isDirty = false;
		}
		return m_aAllCandidates;
	}
}

[System.Serializable]
public class IssueStanceListEntry
{
	[XmlAttribute( "Key" )]
	public string key;

	[XmlText]
	public int value;
}
