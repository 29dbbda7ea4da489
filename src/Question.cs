/*
 * Maps one question's XML elements onto public fields so XmlSerializer can read or write it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

/// <summary>
/// Storage class used when opening questions from the file
/// </summary>
[System.Serializable]
public class Question {
	[XmlElement("Q_MainQuestion")]
	public int m_MainQuestion;
	[XmlElement("Q_Tag")]
	public string m_QuestionTag;
	[XmlElement("Q_Issue")]
	public string m_IssueTag;
	[XmlElement("Q_Forum")]
	public string m_Forum;
	[XmlElement("Q_Display")]
	public string m_Display;
	[XmlElement("Q_Summary")]
	public string m_QuestionSummary;
	/// <summary>
	/// Responses nest as Q_Response children inside a single Q_Responses element.
	/// </summary>
	[XmlArray("Q_Responses")]
	[XmlArrayItem("Q_Response")]
	public List<string> m_PossibleResponses;

	/// <summary>
	/// XmlSerializer needs a public parameterless constructor to create instances.
	/// </summary>
	public Question()
	{

	}
}
