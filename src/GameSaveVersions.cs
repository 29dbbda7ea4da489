/// <summary>
/// Tags save versions: -2 for invalid, -1 for unversioned, and CURRENT equal to 1.
/// </summary>
public enum GameSaveVersions
{
    INVALID = -2,

    UNVERSIONED = -1,

    ADDED_VERSIONING = 1,

    CURRENT = ADDED_VERSIONING
};
