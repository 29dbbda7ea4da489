/// <summary>
/// The parties as ints, under the names CompPlayer and CPMGamePieceManager use: blue is
/// PARTY_LEFT, red is PARTY_RIGHT.
/// </summary>
public static class PoliticalParties
{
    public const int BLUE_PARTY = (int)PartyCategories.PARTY_LEFT;
    public const int RED_PARTY = (int)PartyCategories.PARTY_RIGHT;
    public const int PARTY_BLUE = (int)PartyCategories.PARTY_LEFT;
    public const int PARTY_RED = (int)PartyCategories.PARTY_RIGHT;
    public const int PARTY_INDEPENDENT = (int)PartyCategories.PARTY_INDEPENDENT;
}
