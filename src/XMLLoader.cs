/*
 * Loads objects from XML with XmlSerializer and keeps an MD5 hash of each loaded text, so all the
 * loaded data can be checked as one value. LoadXML and LoadXMLString append hashes to fileHashes
 * in load order, and LoadXML also records each file's index in fileHashDictionary.
 * GetCombinedFileHashes hashes their concatenation, while LoadXMLStream hashes nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

public static class XMLLoader
{
    public static List<byte[]> fileHashes;

    public static Dictionary<string, int> fileHashDictionary;

    private static MD5 md5;

    static XMLLoader()
    {
        XMLLoader.md5 = MD5.Create();
        XMLLoader.fileHashes = new List<byte[]>();
        XMLLoader.fileHashDictionary = new Dictionary<string, int>();
    }

    public static byte[] GetCombinedFileHashes()
    {
        int totalLength = 0;
        foreach (byte[] fileHash in XMLLoader.fileHashes)
        {
            totalLength = totalLength + fileHash.Length;
        }
        int offset = 0;
        byte[] joinedHashes = new byte[totalLength];
        for (int i = 0; i < XMLLoader.fileHashes.Count; i++)
        {
            Array.Copy(XMLLoader.fileHashes[i], 0, joinedHashes, offset, XMLLoader.fileHashes[i].Length);
            offset = offset + XMLLoader.fileHashes[i].Length;
        }
        return XMLLoader.md5.ComputeHash(joinedHashes);
    }

    public static T LoadXML<T>(string filename, bool useDataPath = true, bool addToChecksum = true)
    {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
        if (useDataPath)
        {
            // Plain concatenation adds no separator, so the relative name must begin with one.
            filename = Application.dataPath + filename;
        }
        StreamReader streamReader = new StreamReader(filename);
        T result = (T)xmlSerializer.Deserialize(streamReader.BaseStream);
        streamReader.Close();
        if (addToChecksum)
        {
            string text = File.ReadAllText(filename);
            // Line breaks are removed before hashing so that CR-LF and LF copies of a file hash
            // the same; ASCII encoding turns non-ASCII characters into '?'.
            text = text.Replace("\r", "").Replace("\n", "");
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            byte[] fileHash = XMLLoader.md5.ComputeHash(bytes);
            XMLLoader.fileHashes.Add(fileHash);
            // Dictionary.Add throws on a filename seen before, after the object has been read and
            // its hash appended.
            XMLLoader.fileHashDictionary.Add(filename, XMLLoader.fileHashes.Count - 1);
        }
        return result;
    }

    public static T LoadXMLStream<T>(StreamReader stream)
    {
        return (T)((new XmlSerializer(typeof(T))).Deserialize(stream.BaseStream));
    }

    public static T LoadXMLString<T>(string text)
    {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
        StreamReader streamReader = new StreamReader(new MemoryStream(Encoding.ASCII.GetBytes(text)));
        T result = (T)xmlSerializer.Deserialize(streamReader.BaseStream);
        streamReader.Close();
        byte[] bytes = Encoding.ASCII.GetBytes(text);
        byte[] textHash = XMLLoader.md5.ComputeHash(bytes);
        // Unlike LoadXML, this adds the hash with no dictionary entry and keeps the line breaks.
        XMLLoader.fileHashes.Add(textHash);
        return result;
    }
}
