/*
 * Holds every loaded game data set in static fields that DataLoader fills at startup and the rest
 * of the game reads through getters. Candidates live in one list object with separate built-in and
 * custom lists. Custom candidates can be added, replaced, removed or purged as guests, and a dirty
 * flag marks changes to the custom list. Interviews, opportunities and ideology trees are found by
 * index, tag or ID, bobblehead configs by internal name, and a fixed table gives headquarters
 * stats by type.
 */
using System.Collections.Generic;
using System.IO;

/*This class will hold the list of game data once it has been loaded*/
public static class DataManager
{
    public static CCandidateInfoList candidateInfo;
    public static List<InterviewInfo> interviewList;
    public static Dictionary<string, IdeologyTree> ideologyTrees;

    public static CMapInfo mapInfo;
    /// <summary>
    /// Keyed by config internal name and created up front, unlike ideologyTrees, which is created
    /// on the first add.
    /// </summary>
    public static Dictionary<string, BobbleheadConfig> bobbleheads = new Dictionary<string, BobbleheadConfig>();
    /// <summary>
    /// Starts empty but is replaced wholesale by SetPolticalOpportunities; AddPoliticalOpportunity
    /// appends to whichever list is current.
    /// </summary>
    public static List<CRandomEvent> politicalOpportunities = new List<CRandomEvent>();

    public static BobbleheadComponentManifest partManifest;

    public static WeeklyFunnyNewsList weeklyFunnyNewsList;

    public static void SetCandidateList(CCandidateInfoList inputList)
    {
        candidateInfo = inputList;
    }

    public static List<CCandidateInfo> GetCandidateList()
    {
        return candidateInfo.ToList();
    }

    public static CCandidateInfo GetCandidateInfo(int idx)
    {
        return candidateInfo.GetCandidateInfo(idx);
    }

    /// <summary>
    /// Built-in candidates are searched before custom ones, so a built-in name hides a custom
    /// candidate with the same name; returns null when neither list has it.
    /// </summary>
    public static CCandidateInfo GetCandidateInfo(string internalName)
    {
        CCandidateInfo candidate = candidateInfo.m_aCandidatesList.Find(x => x.m_internalName == internalName);
        if (candidate == null)
        {
            candidate = candidateInfo.m_aCustomCandidates.Find(x => x.m_internalName == internalName);
        }
        return candidate;
    }

    /// <summary>
    /// A new name is appended with the given guest flag and marks the list dirty. For a name
    /// already present, isGuest is ignored: info takes the existing entry's flag, then
    /// existing.Copy(info) is called, so the stored object stays the same instance. This replace
    /// path does not set the dirty flag.
    /// </summary>
    public static void AddOrReplaceCustomCandidate(CCandidateInfo info, bool isGuest = false)
    {
        var existing = candidateInfo.m_aCustomCandidates.Find(x => x.m_internalName == info.m_internalName);
        if (existing == null)
        {
            info.m_isGuestCandidate = isGuest;
            candidateInfo.m_aCustomCandidates.Add(info);
            candidateInfo.m_isDirty = true;
        }
        else
        {
            info.m_isGuestCandidate = existing.m_isGuestCandidate;
            existing.Copy(info);
        }
    }

    /// <summary>
    /// Does nothing for an unknown name. The file is deleted only when asked and when it exists;
    /// File.Exists returns false for a null path, so a candidate with no recorded file is just
    /// removed from the list.
    /// </summary>
    public static void RemoveCustomCandidate(string candidate, bool deleteFile = false)
    {
        var existing = candidateInfo.m_aCustomCandidates.Find(x => x.m_internalName == candidate);
        if (existing != null)
        {
            candidateInfo.m_aCustomCandidates.Remove(existing);
            candidateInfo.m_isDirty = true;

            if (deleteFile && File.Exists(existing.m_filePath))
            {
                File.Delete(existing.m_filePath);
            }
        }
    }

    public static void RemoveGuestCandidates()
    {
        // FindAll returns a separate list, so removing from the custom list inside the loop does
        // not change the collection being iterated. Guest files are not deleted, because
        // deleteFile keeps its default of false.
        var existing = candidateInfo.m_aCustomCandidates.FindAll(x => x.m_isGuestCandidate);
        foreach (var e in existing)
        {
            RemoveCustomCandidate(e.m_internalName);
        }
    }

    public static void SetInverviewList(List<InterviewInfo> inputList)
    {
        interviewList = inputList;
    }

    public static List<InterviewInfo> GetInterviewList()
    {
        return interviewList;
    }

    public static InterviewInfo GetInterviewInfo(int idx)
    {
        // Throws ArgumentOutOfRangeException for an index outside the list, unlike the tag
        // overload, which returns null when nothing matches.
        return interviewList[idx];
    }

    public static InterviewInfo GetInterviewInfo(string tag)
    {
        return interviewList.Find(x => x.m_Tag == tag);
    }

    public static void SetMapInfo(CMapInfo info)
    {
        mapInfo = info;
    }

    public static CMapInfo GetMapInfo()
    {
        return mapInfo;
    }

    public static void SetPartManifest(BobbleheadComponentManifest manifest)
    {
        partManifest = manifest;
    }

    public static void SetPolticalOpportunities(List<CRandomEvent> opportunites)
    {
        politicalOpportunities = opportunites;
    }

    public static List<CRandomEvent> GetPoliticalOpportunities()
    {
        return politicalOpportunities;
    }

    public static void AddPoliticalOpportunity(CRandomEvent pEvent)
    {
        politicalOpportunities.Add(pEvent);
    }

    public static CRandomEvent GetPoliticalOpportunity(int eventIndex)
    {
        return politicalOpportunities[eventIndex];
    }

    public static CRandomEvent GetPoliticalOpportunity(string tag)
    {
        // Returns the first event whose tag matches, or null if none does.
        int eventIndex = politicalOpportunities.FindIndex(x => x.GetTag() == tag);
        if (eventIndex != -1)
        {
            return politicalOpportunities[eventIndex];
        }

        return null;
    }

    public static BobbleheadComponentManifest GetPartManifest()
    {
        return partManifest;
    }

    /// <summary>
    /// Built when DataManager's static fields are initialized, so Localization must be usable by
    /// then. Each row's position equals its first argument, the type the bonus getters use as an
    /// index. Arguments are type, level, political capital, PR clout, base cost, purchase cost,
    /// money bonus, enthusiasm bonus, name and bonus text. Types 1 to 3 give money 10, 25 and 75;
    /// types 4 to 6 give capital 1, 3 and 7; types 7 to 9 give clout 1, 3 and 7.
    /// </summary>
    public static CHeadquarters[] HQData = new CHeadquarters[] 
    //Data needs to be in same order as the HQTypes
    {
        new CHeadquarters(0,0,0,0,0,0,0,0.0f,               Localization.GetString("BuildHeadquartersWnd", "TypeZero"),     ""),
        new CHeadquarters(1,1,0,0,250,100,10,1.0f,          Localization.GetString("BuildHeadquartersWnd", "HQL1Name"),     Localization.GetString("BuildHeadquartersWnd", "HQL1Bonus")),
        new CHeadquarters(2,2,0,0,250,250,25,2.0f,          Localization.GetString("BuildHeadquartersWnd", "HQL2Name"),     Localization.GetString("BuildHeadquartersWnd", "HQL2Bonus")),
        new CHeadquarters(3,3,0,0,250,500,75,3.0f,          Localization.GetString("BuildHeadquartersWnd", "HQL3Name"),     Localization.GetString("BuildHeadquartersWnd", "HQL3Bonus")),
        new CHeadquarters(4,1,1,0,250,250,0,0.025f,    Localization.GetString("BuildHeadquartersWnd", "COL1Name"),     Localization.GetString("BuildHeadquartersWnd", "COL1Bonus")),
        new CHeadquarters(5,2,3,0,250,500,0,0.1f,      Localization.GetString("BuildHeadquartersWnd", "COL2Name"),     Localization.GetString("BuildHeadquartersWnd", "COL2Bonus")),
        new CHeadquarters(6,3,7,0,250,1000,0,0.3f,     Localization.GetString("BuildHeadquartersWnd", "COL3Name"),     Localization.GetString("BuildHeadquartersWnd", "COL3Bonus")),
        new CHeadquarters(7,1,0,1,250,250,0,0.05f,     Localization.GetString("BuildHeadquartersWnd", "OCL1Name"),     Localization.GetString("BuildHeadquartersWnd", "OCL1Bonus")),
        new CHeadquarters(8,2,0,3,250,500,0,0.2f,      Localization.GetString("BuildHeadquartersWnd", "OCL2Name"),     Localization.GetString("BuildHeadquartersWnd", "OCL2Bonus")),
        new CHeadquarters(9,3,0,7,250,1000,0,0.6f,     Localization.GetString("BuildHeadquartersWnd", "OCL3Name"),     Localization.GetString("BuildHeadquartersWnd", "OCL3Bonus")),
    };

    /// <summary>
    /// Types at or past the table's end give 0: type 12 returns 0.0f, while type 3 returns 3.0f.
    /// </summary>
    public static float GetHQEnthusiasmBonus(int iHQType)
    {
        if (HQData.Length > iHQType)
        {
            return HQData[iHQType].fEnthusiasmBonus;
        }
        return 0.0f;
    }

    /// <summary>
    /// Same bounds rule as the enthusiasm getter: type 2 returns 25, and type 10 returns 0.
    /// </summary>
    public static int GetHQMoneyBonus(int HQType)
    {
        if (HQData.Length > HQType)
        {
            return HQData[HQType].iMoneyBonus;
        }
        return 0;
    }

    /// <summary>
    /// Null trees are ignored. Base data is calculated before the tree is stored, the dictionary is
    /// created on the first add, and Dictionary.Add throws ArgumentException on a repeated
    /// m_strInternalID.
    /// </summary>
    public static void AddIdeologyTree(IdeologyTree tree)
    {
        if (tree == null)
        {
            return;
        }
        tree.CalculateBaseData();
        if (ideologyTrees == null)
        {
            ideologyTrees = new Dictionary<string, IdeologyTree>();
        }
        ideologyTrees.Add(tree.m_strInternalID, tree);
    }

    /// <summary>
    /// Returns null when no tree has been added yet or when the ID is missing.
    /// </summary>
    public static IdeologyTree GetIdeologyTree(string treeID)
    {
        if (ideologyTrees == null || !ideologyTrees.ContainsKey(treeID))
        {
            return null;
        }
        return ideologyTrees[treeID];
    }

    /// <summary>
    /// Null until the first tree is added.
    /// </summary>
    public static Dictionary<string, IdeologyTree> GetIdeologyTrees()
    {
        return ideologyTrees;
    }

    /// <summary>
    /// Last writer wins: a config with an existing internal name replaces the stored one.
    /// </summary>
    public static void AddBobbleheadConfig(BobbleheadConfig config)
    {
        if (bobbleheads.ContainsKey(config.m_internalName))
        {
            bobbleheads[config.m_internalName] = config;
        }
        else
        {
            bobbleheads.Add(config.m_internalName, config);
        }
    }

    /// <summary>
    /// Returns null for an unknown config ID.
    /// </summary>
    public static BobbleheadConfig GetBobbleheadConfig(string configID)
    {
        if (bobbleheads.ContainsKey(configID))
        {
            return bobbleheads[configID];
        }
        return null;
    }

    public static void SetWeekyFunnyNewsList(WeeklyFunnyNewsList newsList)
    {
        weeklyFunnyNewsList = newsList;
    }

    public static WeeklyFunnyNewsList GetWeeklyFunnyNewsList()
    {
        return weeklyFunnyNewsList;
    }
}

/// <summary>
/// Plain stats row for one headquarters type; the empty constructor leaves every field at its
/// default.
/// </summary>
[System.Serializable]
public class CHeadquarters
{
    public int iHQType;
    public int iHQLevel;

    public int iPoliticalCapitalGenerated;
    public int iPRCloutGenerated;
    public int iBaseCost;
    public int iPurchaseCost;
    public int iMoneyBonus;

    public float fEnthusiasmBonus;

    public string strName;
    public string strBonusText;

    public CHeadquarters()
    { }

    public CHeadquarters(int HQType, int HQLevel, int capitalGenerated, int prGenerated, int baseCost, int purchaseCost, int moneyBonus, float enthusiasmBonus, string strNameIn, string strBonusTextIn)
    {
        iHQType = HQType;
        iHQLevel = HQLevel;
        iPoliticalCapitalGenerated = capitalGenerated;
        iPRCloutGenerated = prGenerated;
        iBaseCost = baseCost;
        iPurchaseCost = purchaseCost;
        iMoneyBonus = moneyBonus;
        fEnthusiasmBonus = enthusiasmBonus;

        strName = strNameIn;
        strBonusText = strBonusTextIn;
    }
};
