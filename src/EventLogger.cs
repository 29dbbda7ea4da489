/// <summary>
/// Reasons MPAdapter gives Game.OnDisconnect for a player leaving.
/// </summary>
public static class EventLogger
{
    public enum LOG
    {
        OPPONENT_QUIT,
        YOU_GOT_KICKED
    }
}
