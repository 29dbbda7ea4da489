/*
 * Maps one XML news entry: an InternalName, a Requirements list of Requirement elements, and an
 * Options list of strings.
 */
using System.Xml.Serialization;

public class WeeklyFunnyNews
{
    [XmlElement("InternalName")]
    public string m_internalName;

    [XmlArray("Requirements"), XmlArrayItem("Requirement")]
    public WeeklyFunnyNewsRequirement[] m_requirements;

    [XmlArray("Options"), XmlArrayItem("Option")]
    public string[] m_stringOptions;
}
