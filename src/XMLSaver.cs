/*
 * Writes an object to a file as XML with XmlSerializer; StreamWriter creates the file or
 * overwrites an existing one.
 */
using System.IO;
using System.Security;
using System.Xml.Serialization;
using UnityEngine;

public static class XMLSaver
{
    public static void SaveXML<T>(string filename, T data)
    {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
        StreamWriter streamWriter = new StreamWriter(filename);
        xmlSerializer.Serialize(streamWriter.BaseStream, data);
        streamWriter.Close();
    }
}
