/*
 * Defines the named keys for lobby data and gives each one a fixed text name. The trailing
 * comments record the value type each key carries. GetString maps a key to its name with a switch;
 * a value with no case, including an integer cast outside the enum, returns null.
 */
using UnityEngine;

public class LobbyDataKey
{
	public enum Enum
	{
		/// <summary>
		/// Invalid is pinned at -1, so the first real key, BUILD_NUMBER, starts at 0.
		/// </summary>
		Invalid = -1,
		BUILD_NUMBER,		//int
		CANDIDATE_NAME,		//string
		DATA_VERSION,		//string
		GAME_ID,			//int
		GAME_NAME,			//string
		GAME_PASSWORD,		//string
		GAME_SPEED,			//int
		IS_PRIVATE,			//bool
		NET_ID,				//CSteamID
		NUM_TURNS,			//int
		PARTY,				//int
		PLAYER_NAME,		//string
		SCENARIO,			//string
		SCENARIO_IMAGE,		//string
		STARTING_FUNDS,		//int
		VERSION,			//string
		/// <summary>
		/// With keys counted from 0, EnumSize equals the number of real keys, 16, and can serve as
		/// a count or loop bound.
		/// </summary>
		EnumSize
	};

	public static string GetString(LobbyDataKey.Enum enumValue)
	{
		switch(enumValue)
		{
		case LobbyDataKey.Enum.Invalid:
			return "Invalid";
		case LobbyDataKey.Enum.BUILD_NUMBER:
			return "BuildNumber";
		case LobbyDataKey.Enum.CANDIDATE_NAME:
			return "CandidateName";
		case LobbyDataKey.Enum.DATA_VERSION:
			return "DataVersion";
		case LobbyDataKey.Enum.GAME_ID:
			return "GameID";
		case LobbyDataKey.Enum.GAME_NAME:
			return "GameName";
		case LobbyDataKey.Enum.GAME_PASSWORD:
			return "GamePassword";
		case LobbyDataKey.Enum.GAME_SPEED:
			return "GameSpeed";
		case LobbyDataKey.Enum.IS_PRIVATE:
			return "IsPrivate";
		case LobbyDataKey.Enum.NUM_TURNS:
			return "NumTurns";
		case LobbyDataKey.Enum.PARTY:
			return "Party";
		case LobbyDataKey.Enum.PLAYER_NAME:
			return "PlayerName";
		case LobbyDataKey.Enum.SCENARIO:
			return "Scenario";
		case LobbyDataKey.Enum.SCENARIO_IMAGE:
			return "ScenarioImage";
		case LobbyDataKey.Enum.STARTING_FUNDS:
			return "StartingFunds";
		case LobbyDataKey.Enum.VERSION:
			return "Version";
		case LobbyDataKey.Enum.EnumSize:
			return "EnumSize";
		default:
			return null;
		};
	}
}
