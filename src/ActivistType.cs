/// <summary>
/// Activist kinds as CFixer names them: its own PA_TYPE, and the piece types of the opposing
/// party's five activists that it may remove (a liberal fixer removes PA_REP_* pieces, any other
/// the PA_DEM_* ones).
/// </summary>
public static class ActivistType
{
    public const int kActivist_Political_Fixer = (int)PA_TYPE.PA_FIXER;

    public const int kActivist_Political_BRS_Menace = (int)PIECE_TYPE.PA_REP_FIXER;
    public const int kActivist_Political_PlumberHate = (int)PIECE_TYPE.PA_REP_CHEERLEADER;
    public const int kActivist_Political_PlumberFake = (int)PIECE_TYPE.PA_REP_SMEARMERCHANT;
    public const int kActivist_Political_PlumberForge = (int)PIECE_TYPE.PA_REP_SPINDOCTOR;
    public const int kActivist_Political_PlumberWorst = (int)PIECE_TYPE.PA_REP_INTIMIDATOR;

    public const int kActivist_Political_BRL_Coalition = (int)PIECE_TYPE.PA_DEM_FIXER;
    public const int kActivist_Political_RadicalCoalition = (int)PIECE_TYPE.PA_DEM_CHEERLEADER;
    public const int kActivist_Political_MoneyCoalition = (int)PIECE_TYPE.PA_DEM_SMEARMERCHANT;
    public const int kActivist_Political_LGBTQCoalition = (int)PIECE_TYPE.PA_DEM_SPINDOCTOR;
    public const int kActivist_Political_MinimumWage = (int)PIECE_TYPE.PA_DEM_INTIMIDATOR;
}
