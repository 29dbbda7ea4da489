/// <summary>
/// Stamina levels rise by one from sleepy at 10 to superHuman at 15.
/// </summary>
public enum StaminaValue
{
    sleepy = 10,
    normal,
    active,
    hyper,
    kinetic,
    superHuman
}
