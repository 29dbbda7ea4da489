/*
 * Reads and writes the key-value metadata of one Steam lobby through NetWrapper. Post methods turn
 * typed values into strings under keys named by LobbyDataKey, and Patch methods read those strings
 * back, parsing numeric ones into ints with 0 as the fallback. PostSessionData and
 * PatchSessionData move a whole SessionData in one call, one key at a time. Every instance call
 * except the ID-taking PatchKeyValue overload uses m_lobbyID, so the ID must be given to the
 * constructor or SetLobbyID first.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;
using Steamworks;

public class LobbyData
{
	/// <summary>
	/// The lobby that all instance posts and reads target; the parameterless constructor leaves it
	/// at its default value until SetLobbyID is called.
	/// </summary>
	CSteamID m_lobbyID;

	public LobbyData()
	{
	}

	public LobbyData(CSteamID lobbyID)
	{
		m_lobbyID = lobbyID;
	}

	public void SetLobbyID(CSteamID lobbyID)
	{
		m_lobbyID = lobbyID;
	}

	public void PostKeyValue(string key, string value)
	{
		NetWrapper.GetInstance().SetLobbyData(m_lobbyID, key, value);
	}

	public void PostKeyValue(LobbyDataKey.Enum lobbyDataKey, string value)
	{
		PostKeyValue(LobbyDataKey.GetString(lobbyDataKey), value);
	}

	public void PostKeyValue(LobbyDataKey.Enum lobbyDataKey, int index, int value)
	{
		// Indexed keys are the key's string with the index appended, so a key string K with index
		// 3 is stored as K3.
		PostKeyValue(LobbyDataKey.GetString(lobbyDataKey) + index, value.ToString());
	}

	public void PostKeyValue(LobbyDataKey.Enum lobbyDataKey, int index, string value)
	{
		PostKeyValue(LobbyDataKey.GetString(lobbyDataKey) + index, value);
	}

	public void PostKeyValue(LobbyDataKey.Enum lobbyDataKey, int value)
	{
		PostKeyValue(LobbyDataKey.GetString(lobbyDataKey), value.ToString());
	}

	//Values to post.
	public void PostBuildNumber(int value)
	{
		PostKeyValue(LobbyDataKey.Enum.BUILD_NUMBER, value);
	}
	
	public void PostCandidateName(string value)
	{
		PostKeyValue(LobbyDataKey.Enum.CANDIDATE_NAME, value);
	}

	public void PostDataVersion(string value)
	{
		PostKeyValue(LobbyDataKey.Enum.DATA_VERSION, value);
	}
	
	public void PostGameID(int value)
	{
		PostKeyValue(LobbyDataKey.Enum.GAME_ID, value);
	}
	
	public void PostGameName(string value)
	{
		PostKeyValue(LobbyDataKey.Enum.GAME_NAME, value);
	}

	/// <summary>
	/// Anyone who lists lobbies can read their data, so the password is posted only as a hash
	/// salted with the lobby's ID; a joiner compares the hash of what they type with it.
	/// </summary>
	public static string HashPassword(string password, CSteamID lobbyID)
	{
		using (SHA256 sha = SHA256.Create())
		{
			// The hashed text is the lobby ID in decimal, a colon, then the password, encoded as
			// UTF-8. BitConverter.ToString writes the 32-byte SHA-256 digest as uppercase hex
			// pairs joined by dashes, 95 characters, so any comparison must use this same format.
			return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(lobbyID.m_SteamID + ":" + password)));
		}
	}

	public void PostGamePassword(string value)
	{
		// The salt is m_lobbyID, so the lobby ID must already be set, or the posted hash will not
		// match one computed with the real lobby ID.
		PostKeyValue(LobbyDataKey.Enum.GAME_PASSWORD, HashPassword(value, m_lobbyID));
	}
	
	public void PostGameSpeed(int value)
	{
		PostKeyValue(LobbyDataKey.Enum.GAME_SPEED, value);
	}

	public void PostIsPrivate(bool value)
	{
		// Booleans are stored as the text 1 or 0, which PatchIsPrivate turns back into a bool.
		PostKeyValue(LobbyDataKey.Enum.IS_PRIVATE, value ? 1 : 0);
	}
	
	public void PostNumTurns(int value)
	{
		PostKeyValue(LobbyDataKey.Enum.NUM_TURNS, value);
	}

	public void PostParty(int value)
	{
		PostKeyValue(LobbyDataKey.Enum.PARTY, value);
	}

	public void PostPlayerName(string value)
	{
		PostKeyValue(LobbyDataKey.Enum.PLAYER_NAME, value);
	}

	public void PostScenario(string value)
	{
		PostKeyValue(LobbyDataKey.Enum.SCENARIO, value);
	}

	public void PostScenarioImage(string value)
	{
		PostKeyValue(LobbyDataKey.Enum.SCENARIO_IMAGE, value);
	}

	public void PostStartingFunds(int value)
	{
		PostKeyValue(LobbyDataKey.Enum.STARTING_FUNDS, value);
	}

	public void PostVersion(string value)
	{
		PostKeyValue(LobbyDataKey.Enum.VERSION, value);
	}

	/// <summary>
	/// Each field is a separate SetLobbyData call in the order below.
	/// </summary>
	public void PostSessionData(SessionData sessionData)
	{
		PostBuildNumber(sessionData.iBuildNumber);
		PostCandidateName(sessionData.szCandidateName);
		PostDataVersion(sessionData.szDataVersion);
		// The 64-bit lobby ID is cast to int, which in an unchecked context keeps only its low 32
		// bits. PatchGameID reads this key back as a string, not a number.
		PostGameID((int)m_lobbyID.m_SteamID);
		PostGameName(sessionData.szGameName);
		PostGamePassword(sessionData.szGamePassword);
		PostGameSpeed(sessionData.iGameSpeed);
		PostIsPrivate(sessionData.bPrivate);
		PostNumTurns(sessionData.iNumTurns);
		PostParty(sessionData.iParty);
		PostPlayerName(sessionData.szPlayerName);
		PostScenario(sessionData.szScenario);
		PostScenarioImage(sessionData.szScenarioImage);
		PostStartingFunds(sessionData.iStartingFunds);
		PostVersion(sessionData.szVersion);
	}

	//Values read from lobby.
	public int PatchKeyValue(string key, CSteamID lobbyID)
	{
		string keyValue = NetWrapper.GetInstance().GetLobbyData(lobbyID, key);
		int result = 0;
		// An empty value and text that does not parse, such as "12x", both give 0, so a missing
		// key, bad text and a real 0 cannot be told apart.
		if (keyValue.Length == 0 || !Int32.TryParse(keyValue, out result))
		{
			result = 0;
		}

		return result;
	}

	public int PatchKeyValue(string key)
	{
		return PatchKeyValue(key, m_lobbyID);
	}
	
	public int PatchKeyValue(LobbyDataKey.Enum lobbyDataKey, int index)
	{
		// Reads the same index-suffixed key that the indexed PostKeyValue overloads write.
		return PatchKeyValue(LobbyDataKey.GetString(lobbyDataKey) + index);
	}

	public int PatchKeyValue(LobbyDataKey.Enum lobbyDataKey)
	{
		return PatchKeyValue(LobbyDataKey.GetString(lobbyDataKey));
	}

	public string PatchKeyValueString(string key)
	{
		return NetWrapper.GetInstance().GetLobbyData(m_lobbyID, key);
	}
	
	public string PatchKeyValueString(LobbyDataKey.Enum lobbyDataKey, int index)
	{
		return PatchKeyValueString(LobbyDataKey.GetString(lobbyDataKey) + index);
	}
	
	public string PatchKeyValueString(LobbyDataKey.Enum lobbyDataKey)
	{
		return PatchKeyValueString(LobbyDataKey.GetString(lobbyDataKey));
	}

	//Values to patch.
	public int PatchBuildNumber()
	{
		return PatchKeyValue(LobbyDataKey.Enum.BUILD_NUMBER);
	}

	public string PatchCandidateName()
	{
		return PatchKeyValueString(LobbyDataKey.Enum.CANDIDATE_NAME);
	}

	public string PatchDataVersion()
	{
		return PatchKeyValueString(LobbyDataKey.Enum.DATA_VERSION);
	}

	public string PatchGameID()
	{
		return PatchKeyValueString(LobbyDataKey.Enum.GAME_ID);
	}

	public string PatchGameName()
	{
		return PatchKeyValueString(LobbyDataKey.Enum.GAME_NAME);
	}

	public string PatchGamePassword()
	{
		return PatchKeyValueString(LobbyDataKey.Enum.GAME_PASSWORD);
	}

	public int PatchGameSpeed()
	{
		return PatchKeyValue(LobbyDataKey.Enum.GAME_SPEED);
	}

	public bool PatchIsPrivate()
	{
		// Only the exact value 1 is true, so a missing or unparsable key reads as not private.
		int iterator = PatchKeyValue(LobbyDataKey.Enum.IS_PRIVATE);
		return iterator == 1;
	}

	public int PatchNumTurns()
	{
		return PatchKeyValue(LobbyDataKey.Enum.NUM_TURNS);
	}

	public int PatchParty()
	{
		return PatchKeyValue(LobbyDataKey.Enum.PARTY);
	}

	public string PatchPlayerName()
	{
		return PatchKeyValueString(LobbyDataKey.Enum.PLAYER_NAME);
	}

	public string PatchScenario()
	{
		return PatchKeyValueString(LobbyDataKey.Enum.SCENARIO);
	}

	public string PatchScenarioImage()
	{
		return PatchKeyValueString(LobbyDataKey.Enum.SCENARIO_IMAGE);
	}

	public int PatchStartingFunds()
	{
		return PatchKeyValue(LobbyDataKey.Enum.STARTING_FUNDS);
	}

	public string PatchVersion()
	{
		return PatchKeyValueString(LobbyDataKey.Enum.VERSION);
	}

	/// <summary>
	/// Overwrites the listed fields of the caller's sessionData with this lobby's values; fields
	/// not listed here keep what they had.
	/// </summary>
	public void PatchSessionData(ref SessionData sessionData)
	{
		sessionData.iBuildNumber = PatchBuildNumber();
		sessionData.iGameSpeed = PatchGameSpeed();
		// netID comes from this instance's lobby ID rather than from a lobby key, and the GAME_ID
		// key is not read back here.
		sessionData.netID = m_lobbyID;
		sessionData.iNumTurns = PatchNumTurns();
		sessionData.iStartingFunds = PatchStartingFunds();
		sessionData.szCandidateName = PatchCandidateName();
		sessionData.szDataVersion = PatchDataVersion();
		sessionData.szGameName = PatchGameName();
		// This is the hash written by PostGamePassword, not the plain password, so a joiner's
		// input must go through HashPassword with this lobby's ID before the two are compared.
		sessionData.szGamePassword = PatchGamePassword();
		sessionData.iParty = PatchParty();
		sessionData.szPlayerName = PatchPlayerName();
		sessionData.szScenario = PatchScenario();
		sessionData.szScenarioImage = PatchScenarioImage();
		sessionData.szVersion = PatchVersion();
		sessionData.bPrivate = PatchIsPrivate();
	}
}
