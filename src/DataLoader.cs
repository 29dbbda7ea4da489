/*
 * Loads the game's fixed and user-made data into DataManager once, from a single persistent
 * component. The g_dataLoader property finds or creates that component, Awake keeps only the first
 * instance, and InitializeIfNeeded loads only after the map file fields are set, so it can be
 * called again once they are. Loading runs in this order: candidates, then interviews and their
 * questions, then the map and its sub-data, then built-in bobblehead configs and ideology trees,
 * then the part manifest, news and opportunities, and last the user's own candidates and configs.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class DataLoader : MonoBehaviour
{
    /// <summary>
    /// Shared instance returned by g_dataLoader and claimed by the first Awake to run.
    /// </summary>
    private static DataLoader s_dataLoader;
    /// <summary>
    /// Set before any file is read, so a repeat call returns at once.
    /// </summary>
    private bool s_initialized;

    public string m_mapFilepath;
    public string m_mapFilename;

    public const string PartManifestDir = "/Data/BobbleheadComponentManifest.xml";
    public const string WeeklyFunnyNewsDir = "/Data/English/WeeklyFunnyNews.xml";
    public const string PoliticalOpportunitiesDir = "/Data/English/Opportunities/TPM2020Opportunities.xml";

    /// <summary>
    /// Lazily resolves the instance: the cached one, else any DataLoader in the scene, else a new
    /// GameObject with one added. AddComponent runs Awake at once, which registers the new
    /// component, but with no map filename set it loads nothing yet.
    /// </summary>
    public static DataLoader g_dataLoader
    {
        get
        {
            if (s_dataLoader == null)
            {
                s_dataLoader = FindObjectOfType<DataLoader>();
                if (s_dataLoader == null)
                {
                    GameObject temp_object = new GameObject("DataLoader");
                    s_dataLoader = temp_object.AddComponent<DataLoader>();
                }
            }
            return s_dataLoader;
        }
    }

    void Awake()
    {
        if (s_dataLoader == null)
        {
            s_dataLoader = this;
        }
        else if (s_dataLoader != this)
        {
            Destroy(this); //Destroy this one if it is a copy.
            return;
        }
        InitializeIfNeeded();
    }

    public void InitializeIfNeeded()
    {
        if (s_initialized)
        {
            return;
        }

        // Wait until the map file fields are set, so a later call can still load.
        if (string.IsNullOrEmpty(m_mapFilename))
        {
            return;
        }

        s_initialized = true;
        //load in all data 

        CCandidateInfoList candidateInfos = XMLLoader.LoadXML<CCandidateInfoList>("/Data/English/Candidates.xml", true);
        DataManager.SetCandidateList(candidateInfos);

        InterviewInfoList interviewList = XMLLoader.LoadXML<InterviewInfoList>("/Data/English/Interviews/Interviews.xml", true);
        DataManager.SetInverviewList(interviewList);



        // Questions are loaded per interview only after the whole list is stored, because the loop
        // reads the list back through DataManager.
        for (int i = 0; i < DataManager.GetInterviewList().Count; i++)
        {
            DataManager.GetInterviewInfo(i).LoadQuestions();
        }

        CMapInfo mapInfo = XMLLoader.LoadXML<CMapInfo>(m_mapFilepath + m_mapFilename, true);
        DataManager.SetMapInfo(mapInfo);
        DataManager.GetMapInfo().m_filepath = m_mapFilepath;
        DataManager.GetMapInfo().LoadIssues();
        DataManager.GetMapInfo().LoadTraits();
        DataManager.GetMapInfo().LoadRandomEvents();
        DataManager.GetMapInfo().LoadAllStateInfo();

        // Built-in configs are read as full paths under the data folder with false as the second
        // argument, while the fixed files below pass their paths as given with true.
        List<string> foundCandidateConfigs = new List<string>(Directory.GetFiles(Application.dataPath + "/Data/Configs/", "*.candidatecfgxml"));
        //get them in alphabetical order so we can tell which ones are vanilla
        foundCandidateConfigs.Sort();

        // AddBobbleheadConfig replaces by internal name, so when two files share a name, the later
        // one in sorted order wins.
        foreach (string configFile in foundCandidateConfigs)
        {
            DataManager.AddBobbleheadConfig(XMLLoader.LoadXML<BobbleheadConfig>(configFile, false));
        }

        List<string> foundIdeologyTrees = new List<string>(Directory.GetFiles(Application.dataPath + "/Data/English/IdeologyTrees/", "*.xml"));
        //get them in alphabetical order so we can tell which ones are vanilla
        foundIdeologyTrees.Sort();

        // Unlike configs, a repeated tree ID is not replaced: Dictionary.Add in AddIdeologyTree
        // throws instead.
        foreach (string treeFile in foundIdeologyTrees)
        {
            DataManager.AddIdeologyTree(XMLLoader.LoadXML<IdeologyTree>(treeFile, false));
        }

        DataManager.SetPartManifest(XMLLoader.LoadXML<BobbleheadComponentManifest>(PartManifestDir, true));
        DataManager.SetWeekyFunnyNewsList(XMLLoader.LoadXML<WeeklyFunnyNewsList>(WeeklyFunnyNewsDir, true));
        DataManager.SetPolticalOpportunities(XMLLoader.LoadXML<RandomEventList>(PoliticalOpportunitiesDir, true));

        // User data loads after all built-in data, so a user config with a built-in config's
        // internal name replaces it.
        LoadCustomData();

        // Reached only when loading actually ran, so the object is kept across scene loads only
        // from that point on.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Scans only the top level of the user's Candidates folder. Extensions are matched
    /// case-sensitively, so other files are skipped, as is any file that loads as null. Each loaded
    /// item keeps its source path, which RemoveCustomCandidate can later delete.
    /// </summary>
    private void LoadCustomData()
    {
        string usersDir = Helpers.GetUserDataDir("/Candidates");
        if (Directory.Exists(usersDir))
        {
            foreach (string file in Directory.GetFiles(usersDir))
            {
                string ext = Path.GetExtension(file);
                if (ext == ".xml")
                {
                    CCandidateInfo cand = XMLLoader.LoadXML<CCandidateInfo>(file, false, false);
                    if (cand != null)
                    {
                        cand.m_filePath = file;
                        DataManager.AddOrReplaceCustomCandidate(cand);
                    }
                }
                else if (ext == ".candidatecfgxml")
                {
                    BobbleheadConfig confg = XMLLoader.LoadXML<BobbleheadConfig>(file, false, false);
                    if (confg != null)
                    {
                        confg.m_filePath = file;
                        DataManager.AddBobbleheadConfig(confg);
                    }
                }
            }
        }
    }
}
