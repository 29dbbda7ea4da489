/// <summary>
/// Implicit values 0 to 13; inserting one renumbers later codes, but MP_MSG_CUSTOM_MSG stays at
/// 255.
/// </summary>
public enum MultiplayerMsgIDs
{
    MP_START_CUSTOM_MSG,
    MP_MSG_NEW_GAME_DATA,
    MP_MSG_NEW_GAME_PLAYER_DATA,
    MP_MSG_JOINED_GAME_DATA,
    MP_MSG_LOBBY_CHAT_MSG,
    MP_MSG_GAME_CHAT,
    MP_MSG_PLAYER_READY,
    MP_MSG_START_GAME,
    MP_MSG_PLAYER_KICKED,
    MP_MSG_PLAYER_LEFT,
    MP_MSG_PLAYER_QUIT,
    MP_MSG_TACHYON_ID,
    MP_MSG_START_GAME_SPECIFIC,
    /// <summary>
    /// First id of a game message: ids from here on are passed to Game.OnGameMessage.
    /// </summary>
    MP_MSG_ATTACK_AD,
    MP_MSG_CUSTOM_MSG = 255
}
