/// <summary>
/// The slots of PollingData.fPercents, under the names PollingData uses: the PartyCategories values
/// (0 Democrat, 1 Republican, 2 independent).
/// </summary>
public static class Polling
{
    public enum PollingType
    {
        POLLING_TYPE_D = (int)PartyCategories.PARTY_DEMOCRAT,
        POLLING_TYPE_R = (int)PartyCategories.PARTY_REPUBLICAN,
        POLLING_TYPE_I = (int)PartyCategories.PARTY_INDEPENDENT,
        MAX_POLLING_TYPES = (int)PartyCategories.NUM_PARTY_CATEGORIES
    }
}
