/// <summary>
/// Human is 0 and computer 1, each with an alias; PLAYER_TYPE_INVALID is int.MaxValue.
/// </summary>
public enum PlayerTypes
{
    PLAYER_TYPE_HUMAN,
    PLAYER_TYPE_COMP,
    NUM_PLAYER_TYPES,
    PLAYERTYPE_HUMAN = PLAYER_TYPE_HUMAN,
    PLAYERTYPE_AI = PLAYER_TYPE_COMP,
    PLAYER_TYPE_INVALID = int.MaxValue
}
