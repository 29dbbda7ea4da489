/// <summary>
/// Sets whether a modifier acts on the world (0) or the player (1), with Size giving the count of
/// 2.
/// </summary>
public enum ModifierTarget
{
    WORLD = 0,
    PLAYER,
    Size
}

/// <summary>
/// Lists fourteen modifier actions, numbered 0 to 13; Size equals 14.
/// </summary>
public enum ModifierType
{
    ADJUST_STATE_IMPORTANCE = 0,
    ADJUST_STATE_POSITION,
    ADJUST_TREASURY,
    ADJUST_PLAYER_STAT,
    ADJUST_ISSUE_SCORE,
    ADJUST_STAMINA,
    ADJUST_STAMINA_TEMPORARY,
    ADJUST_FUND_RAISING,
    ADJUST_CREDIBILITY,
    ADJUST_OPPONENT_NAT_ENTHUSIASM,
    ADJUST_OPPONENT_ENTHUSIASM,
    ADJUST_ENTHUSIASM,
    ADJUST_IDEOLOGY,
    GIVE_OPERATIVE,
    Size,
}
