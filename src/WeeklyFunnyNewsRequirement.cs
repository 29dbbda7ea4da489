/*
 * Maps one XML requirement: a Type enum value plus a string value and a number value.
 * XmlSerializer leaves NumberValue at 0 when that element is absent.
 */
using System.Xml.Serialization;

public class WeeklyFunnyNewsRequirement
{
    [XmlElement("Type")]
    public WeeklyFunnyRequirementType m_type;

    [XmlElement("StringValue")]
    public string m_stringValue;

    [XmlElement("NumberValue")]
    public int m_numberValue;
}
