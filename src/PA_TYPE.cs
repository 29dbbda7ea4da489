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
    /// PA_MAX bounds the loop over the hireable types; the one type after them is the running mate.
    /// PA_OUTREACH is the cheerleader, who raises enthusiasm.
    /// </summary>
    PA_MAX = PA_NUM_RANDOM_ACTIVISTS,
    PA_RUNNINGMATE = PA_NUM_RANDOM_ACTIVISTS,
    PA_OUTREACH = PA_CHEERLEADER,
    /// <summary>
    /// Shares value 6 with PA_NUM_TYPES.
    /// </summary>
    PA_NONE = 6
}
