/*
 * Fills placeholders in text. Each replacement entry expands to both an angle-bracket form and a
 * brace form, either of which may carry a numeric qualifier after a colon, and every occurrence of
 * each form is swapped for the replacement string. Helper methods build the fixed sets of
 * candidate and opponent entries from a candidate's gender, names, party and home state. The
 * candidate and opponent tag names differ, so the two sets can be combined into one list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// One placeholder rule. A qualifier of -1 or below means the tag carries no ":number" suffix.
/// </summary>
public class TextTagReplacement
{
    public string tag;
    public int qualifier;
    public string replacement;
}

public static class TextTagReplacer
{
    public const char REPLACEMENT_START = '<';
    public const char REPLACEMENT_END = '>';

    public const char REPLACEMENT_START_ALT = '{';
    public const char REPLACEMENT_END_ALT = '}';

    public const char REPLACEMENT_SEPARATOR = ':';

    public const string CANDIDATE_NAME = "CandidateName";
    public const string CANDIDATE_FIRST_NAME = "CandidateFName";
    public const string CANDIDATE_LAST_NAME = "CandidateLName";
    public const string CANDIDATE_HE_SHE = "CandidateHeShe";
    public const string CANDIDATE_HIM_HER = "CandidateHimHer";
    public const string CANDIDATE_HIS_HER = "CandidateHisHer";
    public const string CANDIDATE_PARTY = "CandidateParty";
    public const string CANDIDATE_STATE = "CandidateState";

    public const string OPPONENT_NAME = "OpponentName";
    public const string OPPONENT_FIRST_NAME = "OpponentFName";
    public const string OPPONENT_LAST_NAME = "OpponentLName";
    public const string OPPONENT_HE_SHE = "OpponentHeShe";
    public const string OPPONENT_HIM_HER = "OpponentHimHer";
    public const string OPPONENT_HIS_HER = "OpponentHisHer";
    public const string OPPONENT_PARTY = "OpponentParty";
    public const string OPPONENT_STATE = "OpponentState";


    /// <summary>
    /// Processes the replacements in list order, so replacement text that itself contains a later
    /// tag is expanded too. Matching is exact, and the closing bracket is part of the pattern, so
    /// "CandidateName" never matches inside "&lt;CandidateNameX&gt;".
    /// </summary>
    public static string ReplaceTags(string inputStr, List<TextTagReplacement> replacements)
    {
        StringBuilder b = new StringBuilder();

        StringBuilder searchStr = new StringBuilder();
        StringBuilder altSearchStr = new StringBuilder();

        b.Clear();
        b.Append(inputStr);

        for (int i = 0; i < replacements.Count; i++)
        {
            TextTagReplacement replace = replacements[i];
            searchStr.Clear();
            altSearchStr.Clear();
            searchStr.Append(REPLACEMENT_START);
            altSearchStr.Append(REPLACEMENT_START_ALT);

            searchStr.Append(replace.tag);
            altSearchStr.Append(replace.tag);

            // With tag "CandidateName" and qualifier 2, the search strings are "<CandidateName:2>"
            // and "{CandidateName:2}". An entry without a qualifier does not match either of
            // these.
            if (replace.qualifier > -1)
            {
                searchStr.Append(REPLACEMENT_SEPARATOR);
                searchStr.Append(replace.qualifier);
                altSearchStr.Append(REPLACEMENT_SEPARATOR);
                altSearchStr.Append(replace.qualifier);
            }
            searchStr.Append(REPLACEMENT_END);
            altSearchStr.Append(REPLACEMENT_END_ALT);
            b.Replace(searchStr.ToString(), replace.replacement);
            b.Replace(altSearchStr.ToString(), replace.replacement);
        }

        return b.ToString();
    }

    /// <summary>
    /// Returns eight entries with no qualifier for the candidate tags. Pronouns are localized, the
    /// party name comes from Helpers.GetPartyName and the state name from the map.
    /// </summary>
    public static List<TextTagReplacement> GetStandardReplacements(CCandidateInfo candidate)
    {
        // Gender Regions
        string he_she = "";
        string him_her = "";
        string his_her = "";

        // Only the FEMALE value selects She/Her/Her. Every other gender value gets He/Him/His.
        if (candidate.m_gender == (int)CCandidateBase.GENDER.FEMALE)
        {
            he_she = Localization.GetString("Common", "She");
            him_her = Localization.GetString("Common", "Her");
            his_her = Localization.GetString("Common", "Her");
        }
        else
        {
            he_she = Localization.GetString("Common", "He");
            him_her = Localization.GetString("Common", "Him");
            his_her = Localization.GetString("Common", "His");
        }

        // The home state is looked up on the global map, and its name is read below.
        CState home = CMap.g_CMap.GetState(candidate.m_homeState);

        List<TextTagReplacement> replacements = new List<TextTagReplacement>();

        int party = (int)candidate.m_politicalParty;

        replacements.Add(new TextTagReplacement()
        {
            tag = CANDIDATE_HE_SHE,
            qualifier = -1,
            replacement = he_she
        });

        replacements.Add(new TextTagReplacement()
        {
            tag = CANDIDATE_HIM_HER,
            qualifier = -1,
            replacement = him_her
        });

        replacements.Add(new TextTagReplacement()
        {
            tag = CANDIDATE_HIS_HER,
            qualifier = -1,
            replacement = his_her
        });


        replacements.Add(new TextTagReplacement()
        {
            tag = CANDIDATE_FIRST_NAME,
            qualifier = -1,
            replacement = candidate.m_firstName
        });

        replacements.Add(new TextTagReplacement()
        {
            tag = CANDIDATE_LAST_NAME,
            qualifier = -1,
            replacement = candidate.m_lastName
        });

        replacements.Add(new TextTagReplacement()
        {
            tag = CANDIDATE_NAME,
            qualifier = -1,
            replacement = candidate.CalcFullname()
        });

        replacements.Add(new TextTagReplacement()
        {
            tag = CANDIDATE_PARTY,
            qualifier = -1,
            replacement = Helpers.GetPartyName(party)
        });

        replacements.Add(new TextTagReplacement()
        {
            tag = CANDIDATE_STATE,
            qualifier = -1,
            replacement = home.GetName()
        });

        return replacements;
    }


    /// <summary>
    /// Same as GetStandardReplacements, but it fills the Opponent tags from the given opponent.
    /// </summary>
    public static List<TextTagReplacement> GetOpponentReplacements(CCandidateInfo opponent)
    {
        // Gender Regions
        string he_she = "";
        string him_her = "";
        string his_her = "";

        if (opponent.m_gender == (int)CCandidateBase.GENDER.FEMALE)
        {
            he_she = Localization.GetString("Common", "She");
            him_her = Localization.GetString("Common", "Her");
            his_her = Localization.GetString("Common", "Her");
        }
        else
        {
            he_she = Localization.GetString("Common", "He");
            him_her = Localization.GetString("Common", "Him");
            his_her = Localization.GetString("Common", "His");
        }

        // The opponent's home state is looked up on the global map, and its name is read below.
        CState home = CMap.g_CMap.GetState(opponent.m_homeState);

        List<TextTagReplacement> replacements = new List<TextTagReplacement>();

        int party = (int)opponent.m_politicalParty;

        replacements.Add(new TextTagReplacement()
        {
            tag = OPPONENT_HE_SHE,
            qualifier = -1,
            replacement = he_she
        });

        replacements.Add(new TextTagReplacement()
        {
            tag = OPPONENT_HIM_HER,
            qualifier = -1,
            replacement = him_her
        });

        replacements.Add(new TextTagReplacement()
        {
            tag = OPPONENT_HIS_HER,
            qualifier = -1,
            replacement = his_her
        });


        replacements.Add(new TextTagReplacement()
        {
            tag = OPPONENT_FIRST_NAME,
            qualifier = -1,
            replacement = opponent.m_firstName
        });

        replacements.Add(new TextTagReplacement()
        {
            tag = OPPONENT_LAST_NAME,
            qualifier = -1,
            replacement = opponent.m_lastName
        });

        replacements.Add(new TextTagReplacement()
        {
            tag = OPPONENT_NAME,
            qualifier = -1,
            replacement = opponent.CalcFullname()
        });

        replacements.Add(new TextTagReplacement()
        {
            tag = OPPONENT_PARTY,
            qualifier = -1,
            replacement = Helpers.GetPartyName(party)
        });

        replacements.Add(new TextTagReplacement()
        {
            tag = OPPONENT_STATE,
            qualifier = -1,
            replacement = home.GetName()
        });

        return replacements;
    }

}
