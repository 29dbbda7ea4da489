/// <summary>
/// Rates experience with values 4 to 7, from little up to insider.
/// </summary>
public enum ExperienceValue
{
    little      = 4,
    outsider    ,
    respectable ,
    insider     ,
};
