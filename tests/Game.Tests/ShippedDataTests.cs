using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[Collection("InProcess")]
public class ShippedDataTests
{
    // The map path that the scene gives DataLoader in its inspector fields.
    public const string MapFilepath = "/Data/English/Maps/Mini";
    public const string MapFilename = "/Map.xml";

    static string AssetsPath([CallerFilePath] string thisFile = "")
    {
        return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "..", "..", "src", "Assets"));
    }

    // The paths are set before anything touches DataManager, whose static initialiser reads English.str. The data
    // loads once per process (a second load would checksum the same files twice), so a run that already loaded it
    // keeps it.
    public ShippedDataTests()
    {
        EnsureLoaded();
    }

    internal static void EnsureLoaded()
    {
        if (XMLLoader.fileHashDictionary.Count > 0)
            return;
        EngineHost.SetPaths(AssetsPath(), Path.Combine(Path.GetTempPath(), "ShippedDataTests"));
        var go = new GameObject("DataLoader");
        go.SetActive(false);
        DataLoader loader = go.AddComponent<DataLoader>();
        loader.m_mapFilepath = MapFilepath;
        loader.m_mapFilename = MapFilename;
        go.SetActive(true);
    }

    [Fact]
    public void MapHasStatesWithDifferentVotesAndThreeParties()
    {
        CMapInfo map = DataManager.GetMapInfo();
        Assert.Equal(3, map.m_stateInfo.Count);
        Assert.Equal(new[] { 0, 1, 2 }, map.m_stateInfo.Select(s => s.m_uid));
        Assert.Equal(new[] { 3, 6, 12 }, map.m_stateInfo.Select(s => s.m_ulElecVotes));
        Assert.All(map.m_stateInfo, s => Assert.Equal(3, s.m_aulPartyPercents.Count));
        Assert.All(map.m_stateInfo, s => Assert.True(s.m_ulVotingPop > 0 && s.m_aulAdjacentStates.Count > 0));
        Assert.Equal(new[] { 1 }, map.m_stateInfo[0].m_aulAdjacentStates);
    }

    [Fact]
    public void IssuesTraitsAndEventsLoad()
    {
        CMapInfo map = DataManager.GetMapInfo();
        Assert.Equal(10, map.GetNumIssues());
        Assert.Equal(3, map.GetIssue("ECONOMY").GetStatePosition(2, (int)PartyCategories.PARTY_RIGHT));
        Assert.Equal(2, map.GetIssue("ECONOMY").GetStatePosition(0, (int)PartyCategories.PARTY_RIGHT));
        Assert.Equal(4, map.GetIssue("HEALTH").GetStateImportance(0, (int)PartyCategories.PARTY_INDEPENDENT));
        Assert.True(map.GetTrait("_CHARISMA").IsPeronal());
        Assert.Equal(ModifierType.ADJUST_TREASURY, map.GetRandomEvent("EVENT_DONOR").m_listModifiers[0].GetModifierType());
    }

    [Fact]
    public void CandidatesTwoPerPartyAndTheHiddenTemplate()
    {
        var candidates = DataManager.GetCandidateList();
        Assert.Equal(new[] { "CandLeft", "CandLeftMate" }, candidates.Where(c => c.m_politicalParty == (int)PartyCategories.PARTY_LEFT).Select(c => c.m_internalName));
        Assert.Equal(new[] { "CandRight", "CandRightMate" }, candidates.Where(c => c.m_politicalParty == (int)PartyCategories.PARTY_RIGHT).Select(c => c.m_internalName));
        CCandidateInfo template = DataManager.GetCandidateInfo("CustomCandidateTemplate");
        Assert.True(template.m_politicalParty < 0);
        Assert.NotNull(DataManager.GetBobbleheadConfig(template.m_configName));
        Assert.Equal(2, DataManager.GetCandidateInfo("CandRight").m_issueStanceMap["ECONOMY"]);
        Assert.All(candidates, c => Assert.NotNull(DataManager.GetIdeologyTree(c.m_ideologyTree)));
    }

    [Fact]
    public void InterviewHasQuestionsWithResponses()
    {
        InterviewInfo interview = DataManager.GetInterviewInfo(0);
        Assert.Equal("NEWS_TONIGHT", interview.m_Tag);
        Assert.NotEmpty(interview.m_Intros);
        Assert.NotEmpty(interview.m_Outros);
        Assert.Equal(new[] { "Q_ECONOMY", "Q_HEALTH" }, interview.FindAvailableQuestions(""));
        Assert.All(interview.m_Questions, q => Assert.Equal(2, interview.GetResponses(q.m_QuestionTag).Count));
        Assert.Equal(10f, interview.GetResponse("R_ECONOMY_CUT").m_IssueModifiers[0].GetCandidateModifierForParty((int)PartyCategories.PARTY_RIGHT));
    }

    [Fact]
    public void IdeologyTreeOpportunityConfigsAndNews()
    {
        IdeologyTree tree = DataManager.GetIdeologyTree("Reformer");
        Assert.Equal(new[] { "IDEA_GROWTH", "IDEA_CARE" }, tree.GetIdeologies().Select(i => i.GetID()));
        Assert.Equal(1, tree.GetIdeology("IDEA_CARE").GetTreeDepth());
        Assert.Equal(new[] { "IDEA_CARE" }, tree.GetIdeology("IDEA_GROWTH").GetChildIdeologies());

        Assert.Equal("OPP_FAIR", DataManager.GetPoliticalOpportunity(0).GetTag());

        foreach (string name in new[] { "TemplateBobblehead", "TemplateBobblehead_Female" })
            Assert.Equal(8, DataManager.GetBobbleheadConfig(name).m_materials.Select(m => m.m_group).Distinct().Count());
        Assert.Equal(2, DataManager.GetPartManifest().m_hair.Count);
        Assert.Single(DataManager.GetWeeklyFunnyNewsList().m_newsItems);
    }
}
