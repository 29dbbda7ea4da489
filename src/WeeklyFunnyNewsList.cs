/*
 * Maps the root WeeklyFunnyNews XML element, which holds NewsItem entries under a NewsItems array.
 */
using System.Xml.Serialization;

[XmlRoot("WeeklyFunnyNews")]
public class WeeklyFunnyNewsList
{
    [XmlArray("NewsItems"), XmlArrayItem("NewsItem")]
    public WeeklyFunnyNews[] m_newsItems;
}
