/*
 * Holds one issue or trait as read from XML: per-party default position and importance lists, plus
 * per-state override entries, and answers stance queries from them. The first query lazily calls
 * MapData, which folds the override entries into per-state lists keyed by state ID and seeded from
 * the defaults. Later getters read those maps and fall back to the defaults where a state or a
 * value is missing. Stance is importance, read as an absolute value, times signed position.
 * CMapInfo sets the personal flag on each loaded entry through SetIsPersonal.
 */
using System.Collections.Generic;


[System.Serializable]
public class CIssue
{
    /// <summary>
    /// One override value from the XML: party and state ID are attributes, and the value is the
    /// element text. The int.MaxValue defaults act as unset markers, and MapData skips entries
    /// whose state ID was never set.
    /// </summary>
    [System.Serializable]
    public class CIssueEntry
    {
        [System.Xml.Serialization.XmlAttribute("PartyID")]
        public PartyCategories m_partyID = PartyCategories.NUM_PARTY_CATEGORIES;
        [System.Xml.Serialization.XmlAttribute("StateID")]
        public int m_stateID = int.MaxValue;

        [System.Xml.Serialization.XmlText]
        public int data = int.MaxValue;
    }

    [System.Xml.Serialization.XmlElement("Tag")]
    public string m_Tag;

    [System.Xml.Serialization.XmlElement("Display")]
    public string m_DisplayName;

    [System.Xml.Serialization.XmlElement("Image")]
    string m_Image;

    [System.Xml.Serialization.XmlElement("Description")]
    public string m_strDescription;

    [System.Xml.Serialization.XmlElement("Icon")]
    string m_strIconFile;


    [System.Xml.Serialization.XmlElement("Default_Party_Position")]
    public List<int> m_DefaultPosition;
    [System.Xml.Serialization.XmlElement("Default_Party_Importance")]
    public List<int> m_DefaultImportance;

    [System.Xml.Serialization.XmlElement("Party_Position")]
    public List<CIssueEntry> m_statePosition;
    [System.Xml.Serialization.XmlElement("Party_Importance")]
    public List<CIssueEntry> m_stateImportance;

    [System.Xml.Serialization.XmlIgnore]
    bool m_bIsPersonal;

    [System.Xml.Serialization.XmlIgnore]
    List<int> m_aImportanceTrend;

    #region VERIFY AND QUERY HELPERS


    /// <summary>
    /// Built by MapData and not serialized; each value holds one slot per party (indices 0–2),
    /// seeded from the defaults, where int.MaxValue means no value.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public Dictionary<int, List<int>> m_stateImportanceMap;
    [System.Xml.Serialization.XmlIgnore]
    public Dictionary<int, List<int>> m_statePositionMap;

    /// <summary>
    /// Private, so XmlSerializer leaves it false after loading; the maps are built once, on the
    /// first query, and later edits to the entry lists are not seen unless MapData is called again.
    /// </summary>
    bool m_dataMapped = false;

    public void VerifyDataMapped()
    {
        if (!m_dataMapped)
            MapData();
    }

    public string GetTag() { return (m_Tag == null) ? "" : m_Tag; }
    public string GetIcon() { return (m_strIconFile == null) ? "" : m_strIconFile; }
    public string GetDisplayName() { return (m_DisplayName == null) ? "" : m_DisplayName; }
    public string GetDescription() { return (m_strDescription == null) ? "" : m_strDescription; }



    /// <summary>
    /// Expects m_DefaultPosition and m_DefaultImportance to hold at least three values, and every
    /// party ID to cast to 0–2. Example: default positions [1,-1,0] with entries (state 5, party 1,
    /// 2) and (state 5, party 2, -1) give state 5 the list [1,2,-1].
    /// </summary>
    public void MapData()
    {
        m_statePositionMap = new Dictionary<int, List<int>>();
        for (int i = 0; i < m_statePosition.Count; i++)
        {
            if (m_statePosition[i].m_stateID != int.MaxValue)
            {
                if (!m_statePositionMap.ContainsKey(m_statePosition[i].m_stateID))
                {
                    m_statePositionMap.Add(m_statePosition[i].m_stateID, new List<int>(3));
                    for (int j = 0; j < 3; j++)
                        m_statePositionMap[m_statePosition[i].m_stateID].Add(m_DefaultPosition[j]);

                }
                m_statePositionMap[m_statePosition[i].m_stateID][(int)m_statePosition[i].m_partyID] = m_statePosition[i].data;
            }
        }
        m_stateImportanceMap = new Dictionary<int, List<int>>();
        for (int i = 0; i < m_stateImportance.Count; i++)
        {
            if (m_stateImportance[i].m_stateID != int.MaxValue)
            {
                if (!m_stateImportanceMap.ContainsKey(m_stateImportance[i].m_stateID))
                {
                    m_stateImportanceMap.Add(m_stateImportance[i].m_stateID, new List<int>(3));
                    for (int j = 0; j < 3; j++)
                        m_stateImportanceMap[m_stateImportance[i].m_stateID].Add(m_DefaultImportance[j]);

                }
                m_stateImportanceMap[m_stateImportance[i].m_stateID][(int)m_stateImportance[i].m_partyID] = m_stateImportance[i].data;
            }
        }

        m_dataMapped = true;

    }

    /// <summary>
    /// Example: a default importance of -3 and a default position of 2 give 3*2 = 6, since
    /// importance loses its sign.
    /// </summary>
    public int GetDefaultStance(int partyID)
    {
        return GetDefaultImportance(partyID) * GetDefaultPosition(partyID);
    }
    public int GetStateStance(int stateID, int partyID)
    {
        return GetStateImportance(stateID, partyID) * GetStatePosition(stateID, partyID);
    }

    public int GetDefaultImportance(int partyID)
    {
        VerifyDataMapped();
        if (partyID >= m_DefaultImportance.Count)
            return 0;
        return System.Math.Abs(m_DefaultImportance[partyID]);
    }

    public int GetStateImportance(int stateID, int partyID)
    {
        VerifyDataMapped();
        // Party ID 3 asks for the total over the three parties instead of one party's value.
        if (partyID == 3)
        {
            return GetOverallImportance(stateID);
        }
        if (m_stateImportanceMap.ContainsKey(stateID) && m_stateImportanceMap[stateID][partyID] != int.MaxValue)
        {
            return System.Math.Abs(m_stateImportanceMap[stateID][partyID]);
        }
        return GetDefaultImportance(partyID);
    }
    /// <summary>
    /// With the default state ID the maps never match, since MapData drops entries with that ID, so
    /// the sum is of the absolute default importances: defaults [2,-3,1] give 6.
    /// </summary>
    public int GetOverallImportance(int stateID = int.MaxValue)
    {
        int overallImportance = 0;
        for (int i = 0; i < 3; i++)
        {
            overallImportance += GetStateImportance(stateID, i);

        }
        return overallImportance;

    }

    public int GetDefaultPosition(int partyID)
    {
        VerifyDataMapped();
        if (partyID >= m_DefaultPosition.Count)
            return 0;
        return m_DefaultPosition[partyID];
    }

    public int GetStatePosition(int stateID, int partyID)
    {
        VerifyDataMapped();
        if (m_statePositionMap.ContainsKey(stateID) && m_statePositionMap[stateID][partyID] != int.MaxValue)
        {
            return m_statePositionMap[stateID][partyID];
        }
        return GetDefaultPosition(partyID);

    }
    #endregion
    public void SetIsPersonal(bool bPersonal)
    {
        m_bIsPersonal = bPersonal;
    }

    public bool IsPeronal()
    {
        return m_bIsPersonal;
    }


}
