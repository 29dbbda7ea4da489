public enum PartyCategories
{
    PARTY_LEFT,
    PARTY_RIGHT,
    PARTY_INDEPENDENT,
    NUM_PARTY_CATEGORIES,
    /// <summary>
    /// Aliases reuse values 0 to 2; MAX_NUM_PARTIES and PARTY_ALL both equal 3.
    /// </summary>
    PARTY_INDY = PARTY_INDEPENDENT,
    PARTY_DEMOCRAT = PARTY_LEFT,
    PARTY_REPUBLICAN = PARTY_RIGHT,
    MAX_NUM_PARTIES = PARTY_INDY + 1,
    PARTY_ALL = MAX_NUM_PARTIES,
    PARTY_INVALID = int.MaxValue
}
