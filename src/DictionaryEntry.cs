/*
 * Generic key-value pair that XmlSerializer writes as a Key attribute plus element text.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class DictionaryEntry<T1, T2>
{
    [XmlAttribute("Key")]
    public T1 key;
    [XmlText()]
    public T2 value;
}
