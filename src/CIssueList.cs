/*
 * Keeps the issues or traits read from one XML file in load order and maps each tag to its list
 * index for lookup. After deserialization UpdateIndexMap must run, because the index map is not
 * serialized and starts empty from the constructor.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
[System.Xml.Serialization.XmlRoot("IssueList")]
public class CIssueList
{
    [System.Xml.Serialization.XmlArray("Issues"), System.Xml.Serialization.XmlArrayItem("Issue")]
    public List<CIssue> m_issuesList;

    [System.Xml.Serialization.XmlIgnore]
    public Dictionary<string, int> m_issueIndexMap;

    public CIssueList() {
        m_issuesList = new List<CIssue>();
        m_issueIndexMap = new Dictionary<string, int>();
    }

    /// <summary>
    /// On a duplicate tag the issue is still appended, but the map keeps pointing at the first one.
    /// </summary>
    public void AddIssue(CIssue aIssue) {
        m_issuesList.Add(aIssue);
        if (!m_issueIndexMap.ContainsKey(aIssue.GetTag()))
            m_issueIndexMap.Add(aIssue.GetTag(), m_issuesList.Count - 1);
    }

    /// <summary>
    /// A repeated tag is warned about and skipped, so lookups find its first occurrence.
    /// </summary>
    public void UpdateIndexMap() {
        m_issueIndexMap = new Dictionary<string, int>();
        for (int i = 0; i < m_issuesList.Count; i++) {
            if (m_issueIndexMap.ContainsKey(m_issuesList[i].GetTag()))
                Debug.LogWarning("Duplicate issue tag found. There are multiple issues tagged " + m_issuesList[i].GetTag() + ". Please remove the duplicate issue.");
            else
                m_issueIndexMap.Add(m_issuesList[i].GetTag(), i);
        }

    }

    public int FindIssueIndexByTag(string issueTag) {
        int idx = -1;
        if (m_issueIndexMap.TryGetValue(issueTag, out idx))
            return idx;

        return -1;
    }

    public CIssue GetIssue(string issueTag) {
        int issueIndex = FindIssueIndexByTag(issueTag);
        return GetIssue(issueIndex);
    }

    /// <summary>
    /// Only -1 is turned into null; any other index outside the list throws.
    /// </summary>
    public CIssue GetIssue(int issueIndex) {
        if (issueIndex != -1)
            return m_issuesList[issueIndex];
        else
            return null;
    }

    public void ClearIssues() {
        m_issuesList = new List<CIssue>();
        m_issueIndexMap = new Dictionary<string, int>();
    }

    public int GetNumIssues() {
        return m_issuesList.Count;
    }

}
