/// <summary>
/// Rates charisma with values 4 to 7, from coldFish up to magnetic.
/// </summary>
public enum CharismaValue
{
    coldFish    = 4,
    typical     ,
    warm        ,
    magnetic    ,
};
