/// <summary>
/// Plain indices: P1 and P2 are the two players (the slots of GameSetupData.playerSettings and the
/// other two-slot arrays), and P1 to P3 are the slots of PollingData.fPercents.
/// </summary>
public enum GeneralIndices
{
    P1,
    P2,
    P3
}

/// <summary>
/// The two player slots, as Game names them.
/// </summary>
public enum PlayerNum
{
    PLAYER_ONE = (int)GeneralIndices.P1,
    PLAYER_TWO = (int)GeneralIndices.P2
}

/// <summary>
/// Player names that TownHallEvent and MPAdapter use.
/// </summary>
public static class Player
{
    /// <summary>
    /// PlayerTypes as ints, to compare with CPlayerInfo.GetPlayerType().
    /// </summary>
    public static class PlayerType
    {
        public const int PLAYER_TYPE_HUMAN = (int)PlayerTypes.PLAYER_TYPE_HUMAN;
        public const int PLAYER_TYPE_AI = (int)PlayerTypes.PLAYER_TYPE_COMP;
    }

    /// <summary>
    /// The local player's slot and the other player's.
    /// </summary>
    public enum PlayerID
    {
        PLAYER = (int)GeneralIndices.P1,
        HUMAN_OPPONENT = (int)GeneralIndices.P2
    }
}
