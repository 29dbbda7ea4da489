/// <summary>
/// Rates media attitude with values 3 to 8, from loathed up to tingly.
/// </summary>
public enum MediaBiasValue
{
    loathed         = 3,
    disliked        ,
    indifferent     ,
    liked           ,
    openSupport     ,
    tingly          ,
};
