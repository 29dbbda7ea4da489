/*
 * Describes one map as read from its MapInfo XML: names, plus file names for issues, traits,
 * random events and each state. It then loads those files from the folder in m_filepath, which has
 * to be set before any Load call. Issues and traits both load as CIssueList and differ only in the
 * personal flag set on each entry. The rest of the class forwards issue, trait and random-event
 * queries to the loaded lists, and CMap reaches all of it through DataManager.GetMapInfo.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
[System.Xml.Serialization.XmlRoot("MapInfo")]
public class CMapInfo
{
    [System.Xml.Serialization.XmlElement("Name")]
    public string m_strName;
    [System.Xml.Serialization.XmlElement("ShortName")]
    public string m_strShortName;

    [System.Xml.Serialization.XmlElement("IssuesFile")]
    public string m_strIssuesFile;
    [System.Xml.Serialization.XmlElement("TraitsFile")]
    public string m_strTraitsFile;
    [System.Xml.Serialization.XmlElement("RandomEventsFile")]
    public string m_strRandomEventsFile;

    [System.Xml.Serialization.XmlArray("MapStates"), System.Xml.Serialization.XmlArrayItem("StateFile")]
    public List<string> m_strStateFiles;

    [System.Xml.Serialization.XmlIgnore]
    public string m_filepath;

    [System.Xml.Serialization.XmlIgnore]
    public List<CStateInfo> m_stateInfo;

    public void LoadIssues() {
        m_issues = XMLLoader.LoadXML<CIssueList>(m_filepath + "/" + m_strIssuesFile, true, true);
        // The index map is not part of the XML, so it is rebuilt here before any tag lookup.
        m_issues.UpdateIndexMap();
        for (int i = 0; i < m_issues.GetNumIssues(); ++i)
            m_issues.GetIssue(i).SetIsPersonal(false);
        Debug.Log(m_issues.GetNumIssues());
    }

    public void LoadTraits() {
        m_traits = XMLLoader.LoadXML<CIssueList>(m_filepath + "/" + m_strTraitsFile, true, true);
        m_traits.UpdateIndexMap();
        for (int i = 0; i < m_traits.GetNumIssues(); ++i)
            m_traits.GetIssue(i).SetIsPersonal(true);
        Debug.Log(m_traits.GetNumIssues());
    }
    public void LoadAllStateInfo()
    {
        m_stateInfo = new List<CStateInfo>();
        
        for (int i = 0; i < m_strStateFiles.Count; ++i) {
            CStateInfo info = XMLLoader.LoadXML<CStateInfo>(m_filepath + "/" + m_strStateFiles[i], true, true);
            info.m_filename = m_strStateFiles[i];
            m_stateInfo.Add(info);
        }
        // After sorting, a state's position in m_stateInfo is its ID: CMap.SetUpMapStructure gives
        // each CState the loop index as m_stateID, and GetStateInfo indexes the list with it. The
        // comparer sorts by m_uid ascending, so uids 7, 2, 4 come out as 2, 4, 7 and become IDs 0,
        // 1, 2.
        m_stateInfo.Sort((a, b) => a.m_uid - b.m_uid);
    }

    public void LoadRandomEvents()
    {
        m_randomEvents = XMLLoader.LoadXML<RandomEventList>(m_filepath + "/" + m_strRandomEventsFile, true, true);
        // Walks m_traits, so LoadTraits must have run first; it flags each trait as personal
        // again.
        for (int i = 0; i < m_traits.GetNumIssues(); ++i)
            m_traits.GetIssue(i).SetIsPersonal(true);
    }



    #region Issues, traits and random events

    [System.Xml.Serialization.XmlIgnore]
    public CIssueList m_issues;

    [System.Xml.Serialization.XmlIgnore]
    public CIssueList m_traits;

    // Add an issue
    public void AddIssue(CIssue pIssue)
    {
        // Goes through CIssueList.AddIssue, so a duplicate tag is appended, but lookups by tag
        // still reach the first issue with that tag.
        m_issues.AddIssue(pIssue);
    }

    // Get an issue by index
    public CIssue GetIssue(int issueIndex)
    {
        return m_issues.GetIssue(issueIndex);
    }

    // Get an issue by tag
    public CIssue GetIssue(string tag)
    {
        // Returns null when no issue has the tag.
        return m_issues.GetIssue(tag);
    }

    // Find an issue by tag
    public int FindIssueByTag(string tag)
    {
        return m_issues.FindIssueIndexByTag(tag);
    }

    // Clear the list of issues
    public void ClearIssues()
    {
        m_issues.ClearIssues();
    }

    // Get the number of issues in the data
    public int GetNumIssues()
    {
        return m_issues.GetNumIssues();
    }


    // Add an trait
    public void AddTrait(CIssue pTrait)
    {
        m_traits.AddIssue(pTrait);
    }

    // Get an trait by index
    public CIssue GetTrait(int traitIndex)
    {
        return m_traits.GetIssue(traitIndex);
    }

    // Get a trait by tag
    public CIssue GetTrait(string tag)
    {
        return m_traits.GetIssue(tag);
    }

    // Find an trait by tag
    public int FindTraitByTag(string tag)
    {
        return m_traits.FindIssueIndexByTag(tag);
    }

    // Clear the list of traits
    public void ClearTraits()
    {
        m_traits.ClearIssues();
    }

    // Get the number of traits in the data
    public int GetNumTraits()
    {
        return m_traits.GetNumIssues();
    }

    [System.Xml.Serialization.XmlIgnore]
    public List<CRandomEvent> m_randomEvents;

    // Random events

    public List<CRandomEvent> GetRandomEvents()
    {
        return m_randomEvents;
    }

    // Add a random event
    public void AddRandomEvent(CRandomEvent pEvent)
    {
        m_randomEvents.Add(pEvent);
    }

    // Get a random event by index
    public CRandomEvent GetRandomEvent(int eventIndex)
    {
        return m_randomEvents[eventIndex];
    }

    // Get a random event by tag
    public CRandomEvent GetRandomEvent(string tag)
    {
        // Linear search for the first event whose tag matches; the result is null when none does.
        int idx = m_randomEvents.FindIndex((CRandomEvent x) => { return x.GetTag() == tag; });
        if (idx != -1)
            return m_randomEvents[idx];
        return null;
    }

    // Get the number of random events in the data
    public int GetNumRandomEvents()
    {
        return m_randomEvents.Count;
    }

    #endregion

    /// <summary>
    /// Takes a list position, not a uid. IDs above 100 give null, while a negative ID or one past
    /// the list count throws.
    /// </summary>
    public CStateInfo GetStateInfo(int stateID) {
        if (stateID > 100)
            return null;
        return m_stateInfo[stateID];
    }
}
