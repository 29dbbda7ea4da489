/// <summary>
/// Ten music tracks with implicit values 0 to 9; inserting one renumbers later tracks.
/// </summary>
public enum MusicTrackType
{
    CreateCandidate,
    Credits,
    GameAmbient,
    GameIntro,
    InterviewAmbient,
    InterviewIntro,
    Election,
    EndGameWin,
    EndGameLose,
    Title
}
