/*
 * Reads a line-based string file into one dictionary keyed "Table.ID" and answers lookups from it.
 * A "[TABLEALIAS name]" line opens a table, "[TABLEEND]" closes it, and lines between them shaped
 * like "[ID] text" become entries. Lines outside a table are ignored. GetString loads the English
 * file on first use, so no explicit load call is needed, and its one-argument form accepts
 * "{Table:ID}" strings.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Localization
{
	public static string strEnglishFilePath = "Data/English/English.str";
	/// <summary>
	/// Group 1 is the ID made of word characters and group 2 is the text after any whitespace. For
	/// example, "[Delete]  Remove it" gives ID "Delete" and text "Remove it".
	/// </summary>
	static private string regexTableEntry = @"\[([\w]+)\]\s*([^\n]+)";
	static private string regexTableStart = @"\[TABLEALIAS\s+([^\]]+)\]";
	static private string regexTableEnd = @"\[TABLEEND\]";
	/// <summary>
	/// Matches a braced pair such as "{Common:Delete}", meaning letters, a colon, then letters,
	/// digits or underscores.
	/// </summary>
	static private string regexTranslateFormat = @"{[A-Za-z]+[:][A-Za-z_0-9]+}";
	
	public static Dictionary<string, string> uiStringTable;
	public static bool bisLoaded = false;
	
	public static void LoadFromSTRFile( string strFilePath )
	{
		// Each call starts a fresh table, so a later load fully replaces the earlier strings.
		uiStringTable = new Dictionary<string, string>();
		
		StreamReader streamReader = new StreamReader( Path.Combine( Application.dataPath, strFilePath ) );
		
		string strCurrentTableID = "";
		
		while ( streamReader.Peek() >= 0 )
		{
			Match match;
			string fileLine = streamReader.ReadLine();
			
			// A new TABLEALIAS line switches tables even without a TABLEEND before it, because
			// start lines are tested first.
			match = Regex.Match( fileLine, regexTableStart );
			if ( match.Success == true )
			{
				strCurrentTableID = match.Groups[ 1 ].Value;
			}
			else
			{
				match = Regex.Match( fileLine, regexTableEnd );
				if ( match.Success == true )
				{
					strCurrentTableID = "";
				}
				else
				{
					if ( strCurrentTableID != "" )
					{
						match = Regex.Match( fileLine, regexTableEntry );
						if ( match.Success == true )
						{
							string strStringID = CreateStringKey( strCurrentTableID, match.Groups[ 1 ].Value );
							
							// The first definition of a key wins, and later duplicates are skipped
							// silently.
							if ( uiStringTable.ContainsKey( strStringID ) == false )
							{
                                string localStringValue = match.Groups[ 2 ].Value;
                                
                                // Replace {Newline} with carriage return chars. Uses windows formatting currently
                                localStringValue = localStringValue.Replace("{Newline}", "\r\n" );
								uiStringTable.Add( strStringID, localStringValue );
							}
						}
					}
				}
			}
		}
		
		streamReader.Close();
		
		bisLoaded = true;
	}
	
	public static string GetString( string strTableID, string strStringID )
	{
		if ( bisLoaded == false )
		{
			LoadFromSTRFile( strEnglishFilePath );
		}
		
		string strStringKey = CreateStringKey( strTableID, strStringID );
		
		if ( uiStringTable.ContainsKey( strStringKey ) == true )
		{
			return uiStringTable[ strStringKey ];
		}
		
		Debug.LogWarning( "Failed to find string " + strStringID + " in table " + strTableID );
		// Callers get this literal text instead of null, and LocalizedText compares against it to
		// decide whether to leave its text alone.
		return "String Not Found";
	}
	
	
	public static string CreateStringKey( string strTableID, string strStringID )
	{
		// For example, "Common" and "Overwrite" become the key "Common.Overwrite".
		return ( strTableID + "." + strStringID );
	}
	
	/// <summary>
	/// Get a string from our string table system, 
    /// parsing it from a TableName:StringID format string
	/// </summary>
	public static string GetString( string tableKeyPair )
	{
		Match match = Regex.Match( tableKeyPair, regexTranslateFormat );
		if ( match.Success == true )
		{
			// For "{Common:Delete}", the split gives "{Common" and "Delete}". Substring(1) drops
			// the opening brace and the length-minus-one cut drops the closing brace, so the
			// lookup is ("Common", "Delete").
			string[] splitFormat = tableKeyPair.Split( ':' );
			string TableName = splitFormat[0].Substring( 1 );
			string StringIDRaw = splitFormat[1];
			string StringID = StringIDRaw.Substring( 0, StringIDRaw.Length - 1 );
			return ( GetString( TableName, StringID ) );
		}
		
		Debug.LogWarning( "Improper format for translation table-key pair: " + tableKeyPair );
		// The input is returned unchanged, so unformatted text still displays as written.
		return tableKeyPair;
	}
}
