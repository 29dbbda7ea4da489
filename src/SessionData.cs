/*
 * Holds one lobby session's settings as serializable fields, grouped by the value types that
 * LobbyDataKey lists. The GameSetupData constructor fills them from a game setup and its first
 * player's settings. Clone copies every field from another instance, and CompareTo matches
 * sessions by netID.
 */
using UnityEngine;
using Steamworks;
using System;

[Serializable]
public class SessionData
{
	//CSteamID
	public CSteamID netID;
	//int
	public int iBuildNumber;
	public int iGameSpeed;
	public int iNumTurns;
	public int iStartingFunds;
	public int iParty;
	//string
	public string szCandidateName;
	public string szDataVersion;
	public string szGameName;
	public string szGamePassword;
	public string szPlayerName;
	public string szScenario;
	public string szScenarioImage;
	public string szVersion;
	//bool
	public bool bPrivate;

	public SessionData()
	{
	}

	/// <summary>
	/// netID and iBuildNumber are not set here and keep their defaults.
	/// </summary>
	public SessionData(GameSetupData gameSetupDataStruct)
	{
		iStartingFunds = gameSetupDataStruct.startingFunds;
		iNumTurns = gameSetupDataStruct.iCampaignLength;
		iGameSpeed = gameSetupDataStruct.iGameSpeed;
		szGameName = gameSetupDataStruct.szGameNameValue;
		szGamePassword = gameSetupDataStruct.szPassword;
		// True whenever the password differs from the empty string.
		bPrivate = szGamePassword != "";
		szScenario = gameSetupDataStruct.szScenario;
		szScenarioImage = gameSetupDataStruct.szScenarioImage;
		// Player fields come from element 0, so playerSettings needs at least one entry.
		iParty = gameSetupDataStruct.playerSettings[0].iParty;
		szPlayerName = gameSetupDataStruct.playerSettings[0].szManager;
		szCandidateName = gameSetupDataStruct.playerSettings[0].szCandidateID;

		//Version of the game executable.
		szVersion = Application.version;

		//Hash of XMLs to show if different from other game.
		byte[] bytes = XMLLoader.GetCombinedFileHashes();
		// Turns the hash into a hex string without separators; bytes 0A and FF format as "0A-FF"
		// and become "0AFF".
		szDataVersion = BitConverter.ToString(bytes).Replace("-","");
	}

	public void Clone(SessionData rhs)
	{
		iBuildNumber = rhs.iBuildNumber;
		iGameSpeed = rhs.iGameSpeed;
		netID = rhs.netID;
		iNumTurns = rhs.iNumTurns;
		iStartingFunds = rhs.iStartingFunds;
		szCandidateName = rhs.szCandidateName;
		szDataVersion = rhs.szDataVersion;
		szGameName = rhs.szGameName;
		szGamePassword = rhs.szGamePassword;
		iParty = rhs.iParty;
		szPlayerName = rhs.szPlayerName;
		szScenario = rhs.szScenario;
		szScenarioImage = rhs.szScenarioImage;
		szVersion = rhs.szVersion;
		bPrivate = rhs.bPrivate;
	}

	public bool CompareTo(SessionData rhs)
	{
		if (this == null)
		{
			if (rhs == null)
			{
				return true;
			}
			return false;
		}
		
		if (rhs == null)
		{
			return false;
		}

		// Only netID decides the match; a null rhs gives false.
		return netID == rhs.netID;
	}
}
