public enum PA_TYPE
{
    PA_RANDOM_ACTIVISTS_START = 0,
    PA_FIXER = 0,
    PA_CHEERLEADER,
    PA_SMEARMERCHANT,
    PA_SPINDOCTOR,
    PA_INTIMIDATOR,
    /// <summary>
    /// Inclusive end, equal to PA_INTIMIDATOR; the two counts follow as 5 and 6.
    /// </summary>
    PA_RANDOM_ACTIVISTS_END = 4,
    PA_NUM_RANDOM_ACTIVISTS,
    PA_NUM_TYPES,
    /// <summary>
    /// Shares value 6 with PA_NUM_TYPES.
    /// </summary>
    PA_NONE = 6
}
