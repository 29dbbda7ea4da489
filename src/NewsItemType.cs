/// <summary>
/// News item kinds take values 0 to 7, and NEWS_ITEM_NUM_TYPES, at 8, counts them.
/// </summary>
public enum NewsItemType
{
    NEWS_ITEM_DEFAULT,
    NEWS_ITEM_AD,
    NEWS_ITEM_CAMPAIGN,
    NEWS_ITEM_HQ,
    NEWS_ITEM_INTERVIEW,
    NEWS_ITEM_FUNDRAISER,
    NEWS_ITEM_GAMESTATUS,
    NEWS_ITEM_INSTANT,
    NEWS_ITEM_NUM_TYPES
}
