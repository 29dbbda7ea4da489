/// <summary>
/// Tags candidate file versions: -1 for unversioned files, and CURRENT equal to ADDED_VERSIONING,
/// which is 1.
/// </summary>
public enum CandidateFileVersions
{
    UNVERSIONED = -1,

    ADDED_VERSIONING = 1,

    CURRENT = ADDED_VERSIONING
};
