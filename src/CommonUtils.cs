/// <summary>
/// Ad and speech stances as ints, under the names CAd uses: Constants' STANCE_ values. Defending is
/// about oneself, attacking about the opponent; "negative" attacking means the opponent favours the
/// issue.
/// </summary>
public static class CommonUtils
{
    public const int DEFENDING_POS_STANCE = Constants.STANCE_I_FAVOR;
    public const int DEFENDING_NEG_STANCE = Constants.STANCE_I_OPPOSE;
    public const int ATTACKING_NEG_STANCE = Constants.STANCE_OP_FAVOR;
    public const int ATTACKING_POS_STANCE = Constants.STANCE_OP_OPPOSE;
}

/// <summary>
/// The same stances, under the names SelectedObjectPanel uses.
/// </summary>
public enum ECandidateStance
{
    Support_Issue = Constants.STANCE_I_FAVOR,
    Oppose_Issue = Constants.STANCE_I_OPPOSE,
    Candidate_Supported_Issue = Constants.STANCE_OP_FAVOR,
    Candidate_Opposed_Issue = Constants.STANCE_OP_OPPOSE
}
