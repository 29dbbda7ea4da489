/*
 * Holds the data behind a candidate. `CCandidate` is a scene component that fetches its
 * `CCandidateInfo` from `DataManager` by player ID on every read. `CCandidateInfo` is the
 * XML-serialized definition: names, party, stats, portrait and a list of issue stances.
 * `m_issueStanceMap` builds a dictionary from that list the first time it is read, with five stat
 * keys always taken from the stat fields. `Copy` clears that cache so the map is rebuilt from the
 * copied values. `GetPortraitSprite` loads custom candidates' portraits from a PNG in the user
 * data folder and caches the texture; other candidates load the portrait from an asset bundle.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class CCandidate : MonoBehaviour
{
    public int m_candidateID;
    public int m_playerID;
    /// <summary>
    /// Nothing is stored here: each read goes to `DataManager`, keyed by `m_playerID` rather than
    /// `m_candidateID`.
    /// </summary>
    public CCandidateInfo m_pCandidateInfo { get { return DataManager.GetCandidateInfo(m_playerID); } }

    public bool m_bCanMove = true;

    void Start()
    {

    }

    void Update()
    {

    }
}

[Serializable]
[XmlRoot("Candidate")]
public class CCandidateInfo
{
    //Attributes

    [XmlAttribute("FileVersion")]
    public int m_fileVersion = -1;

    [XmlAttribute("InternalName")]
    public string m_internalName;

    //Elements
    [XmlElement("FirstName")]
    public string m_firstName;

    [XmlElement("LastName")]
    public string m_lastName;

    [XmlElement("Description")]
    public string m_description;

    [XmlElement("ElectionHistory")]
    public string m_electionHistory;

    [XmlElement("Config")]
    public string m_configName;

    [XmlElement("IdeologyTree")]
    public string m_ideologyTree;

    [XmlElement("FundRaisingAbility")]
    public int m_fundraisingAbility;

    [XmlElement("Gender")]
    public int m_gender;


    /// <summary>
    /// As with the other stat fields, this initializer is the value used when the element is
    /// missing from the XML.
    /// </summary>
    [XmlElement("Stamina")] 
    public int m_stamina = 10;

    [XmlElement("PoliticalParty")]
    public int m_politicalParty;

    [XmlElement("HomeState")]
    public int m_homeState;

    [XmlElement("Money")]
    public int m_money;

    [XmlElement("PortraitSprite")]
    public string m_portraitSprite;

    [XmlElement("IsCustom")]
    public bool m_isCustom;

    [XmlElement("IsGuest")]
    public bool m_isGuestCandidate;

    [XmlElement("Intelligence")]
    public int m_intelligence = 3;

    [XmlElement("Charisma")]
    public int m_charisma = 4;

    [XmlElement("MediaBias")]
    public int m_mediaBias = 3;

    [XmlElement("MinorityAppeal")]
    public int m_minorityAppeal = 3;

    [XmlElement("Experience")]
    public int m_experience = 4;

    [XmlElement("StartingMoney")]
    public int m_startingMoney = 1;

    /// <summary>
    /// The serialized source of stances; `m_issueStanceMap` is derived from it and is never written
    /// back.
    /// </summary>
    [XmlArray("IssueStanceMap")]
    [XmlArrayItem("IssueStance")]
    public List<IssueStanceListEntry> m_issueStanceList = new List<IssueStanceListEntry>();

    [XmlIgnore()]
    private Dictionary<string, int> _m_issueStanceMap;

    /// <summary>
    /// Built once on first read. Later edits to the list or the stat fields are not reflected until
    /// `Copy` clears the cache.
    /// </summary>
    [XmlIgnore()]
    public Dictionary<string, int> m_issueStanceMap
    {
        get
        {
            if (!hasLoadedIssuesMap)
            {
                _m_issueStanceMap = new Dictionary<string, int>();
                for (int i = 0; i < m_issueStanceList.Count; i++)
                {
                    // When a key appears more than once in the list, the first entry wins.
                    if (!_m_issueStanceMap.ContainsKey(m_issueStanceList[i].key))
                    {
                        // Stat keys in the list are skipped, so the stat fields are their only
                        // source. The `Add` calls below would throw on a duplicate key if these
                        // were let through.
                        if (m_issueStanceList[i].key != "_CHARISMA"
                            && m_issueStanceList[i].key != "_INTELLIGENCE"
                            && m_issueStanceList[i].key != "_MEDIABIAS"
                            && m_issueStanceList[i].key != "_MINORITYAPPEAL"
                            && m_issueStanceList[i].key != "_EXPERIENCE")
                        {
                            _m_issueStanceMap.Add(m_issueStanceList[i].key, m_issueStanceList[i].value);
                        }
                    }
                }

                _m_issueStanceMap.Add("_CHARISMA", m_charisma);
                _m_issueStanceMap.Add("_INTELLIGENCE", m_intelligence);
                _m_issueStanceMap.Add("_MEDIABIAS", m_mediaBias);
                _m_issueStanceMap.Add("_MINORITYAPPEAL", m_minorityAppeal);
                _m_issueStanceMap.Add("_EXPERIENCE", m_experience);
                hasLoadedIssuesMap = true;
            }


            return _m_issueStanceMap;
        }

    }
    /// <summary>
    /// Gates the lazy build; only `Copy` sets it back to false.
    /// </summary>
    [XmlIgnore()]
    private bool hasLoadedIssuesMap = false;

    /// <summary>
    /// Runtime-only and absent from XML; ads read it to find the state a candidate is in.
    /// </summary>
    [XmlIgnore()]
    public int m_iCurrentState;

    [XmlIgnore()]
    public string m_filePath = "";

    [System.NonSerialized]
    [XmlIgnore()]
    public Texture2D m_cachedPortrait;

    public string CalcFullname()
    {
        return m_firstName + " " + m_lastName;
    }

    public string GetGenderText_HimHer()
    {
        // Gender 0 gives male pronouns and any other value gives female ones; the same rule holds
        // in the two methods below.
        if (m_gender == 0)
        {
            return Localization.GetString("Common", "Him");
        }
        else
        {
            return Localization.GetString("Common", "Her");
        }
    }

    public string GetGenderText_HisHer()
    {
        if (m_gender == 0)
        {
            return Localization.GetString("Common", "His");
        }
        else
        {
            return Localization.GetString("Common", "Her");
        }
    }

    public string GetGenderText_HeShe()
    {
        if (m_gender == 0)
        {
            return Localization.GetString("Common", "He");
        }
        else
        {
            return Localization.GetString("Common", "She");
        }
    }

    public PartyCategories GetPoliticalParty()
    {
        return (PartyCategories)m_politicalParty;
    }

    public Sprite GetPortraitSprite()
    {
        // A null or empty sprite name returns null before any file or asset-bundle lookup.
        if (m_portraitSprite == null || m_portraitSprite == "")
        {
            return null;
        }
        
        if(m_isCustom)
        {
            // The texture is read from disk only once, from the user data folder's Candidates
            // directory under the candidate's internal name. After that the cached texture is
            // reused.
            if (m_cachedPortrait == null)
            {
                string picturePath = Helpers.GetUserDataDir("/Candidates") + "/" + m_internalName + ".png";
                if (File.Exists(picturePath))
                {
                    byte[] imageBytes = File.ReadAllBytes(picturePath);
                    if (imageBytes != null)
                    {
                        // `LoadImage` replaces the 256×256 placeholder with the PNG's own size and
                        // contents.
                        m_cachedPortrait = new Texture2D(256, 256, TextureFormat.RGBA32, false);
                        m_cachedPortrait.LoadImage(imageBytes);
                    }
                }
            }

            if(m_cachedPortrait != null)
            { 
                // A new sprite is created on every call from the shared cached texture.
                return Sprite.Create(m_cachedPortrait, new Rect(0, 0, 256, 256), Vector2.one * 128.0f);
            }
        }

        // Reached for non-custom candidates, and for custom ones whose PNG was missing; the sprite
        // name is looked up in the candidates bundle.
        return (Sprite)AssetBundleManager.LoadAsset< Sprite >(m_portraitSprite, "candidates");
    }



    /// <summary>
    /// `string.Copy` throws on null, so every copied string field of the source must be set.
    /// `m_iCurrentState` is not copied.
    /// </summary>
    public void Copy(CCandidateInfo infoToCopy)
    {
        m_internalName = string.Copy(infoToCopy.m_internalName);

        m_firstName = string.Copy(infoToCopy.m_firstName);
        m_lastName = string.Copy(infoToCopy.m_lastName);
        m_description = string.Copy(infoToCopy.m_description);
        m_electionHistory = string.Copy(infoToCopy.m_electionHistory);
        m_configName = string.Copy(infoToCopy.m_configName);
        m_ideologyTree = string.Copy(infoToCopy.m_ideologyTree);
        m_fundraisingAbility = infoToCopy.m_fundraisingAbility;
        m_gender = infoToCopy.m_gender;
        m_stamina = infoToCopy.m_stamina;
        m_politicalParty = infoToCopy.m_politicalParty;
        m_homeState = infoToCopy.m_homeState;
        m_money = infoToCopy.m_money;
        m_portraitSprite = string.Copy(infoToCopy.m_portraitSprite);
        m_intelligence = infoToCopy.m_intelligence;
        m_charisma = infoToCopy.m_charisma;
        m_mediaBias = infoToCopy.m_mediaBias;
        m_minorityAppeal = infoToCopy.m_minorityAppeal;
        m_experience = infoToCopy.m_experience;
        m_startingMoney = infoToCopy.m_startingMoney;
        m_isCustom = infoToCopy.m_isCustom;
        m_isGuestCandidate = infoToCopy.m_isGuestCandidate;
        m_filePath = string.Copy(infoToCopy.m_filePath);

        m_issueStanceList.Clear();
        // The stance entries are added to this object's own list, so clearing either list later
        // does not affect the other.
        m_issueStanceList.AddRange(infoToCopy.m_issueStanceList);

        // Clearing the cache makes the stance map rebuild from the copied list and stats on its
        // next read.
        _m_issueStanceMap = null;
        hasLoadedIssuesMap = false;
        
        // The texture reference is shared with the source, not duplicated.
        m_cachedPortrait = infoToCopy.m_cachedPortrait;
        m_fileVersion = infoToCopy.m_fileVersion;
    }
}
