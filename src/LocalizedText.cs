using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A component that handles replacing text in Text components in 
/// child objects and setting them to a passed in A B key. To be
/// used mainly in prefabs that have text without knowing
/// what that text may be until instantiation
/// </summary>
public class LocalizedText : MonoBehaviour
{		
	public string tableID;
	public string stringID;
	
	// Use this for initialization
	void Start ()
	{	  
		// Not sure if we should have this be optional or not. Also
		// if we have multiple sets of text, this could be problematic
		string translatedString = Localization.GetString(tableID, stringID);
        // This compares against the exact text GetString returns when a string is missing, so
        // those labels keep their original text.
        if (translatedString != null && translatedString != "String Not Found")
        {
            // Every Text under this object, including inactive ones, gets the same string.
            Text[] texts = GetComponentsInChildren<Text>();
            foreach (Text text in texts)
                text.text = translatedString;
        }

    }
}
