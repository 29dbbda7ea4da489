/// <summary>
/// Candidate genders under the name TextTagReplacer uses: GenderCategories' values, to compare
/// with CCandidateInfo.m_gender.
/// </summary>
public static class CCandidateBase
{
    public enum GENDER
    {
        FEMALE = (int)GenderCategories.GENDER_FEMALE
    }
}
