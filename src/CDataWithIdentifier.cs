/*
 * Holds an integer serialised as XML text, tagged with a string ID attribute that MatchID compares
 * exactly.
 */
using System.Xml.Serialization;


[System.Serializable]
public class CDataWithIdentifier
{
	public bool MatchID( string id )
	{
		return ( m_id == id );
	}

	public int GetData()
	{
		return m_data;
	}

	public void SetData( int data )
	{
		m_data = data;
	}

	[XmlAttribute( "ID" )]
	public string m_id;

	[XmlText]
	public int m_data;
}
