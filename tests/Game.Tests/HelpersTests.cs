/*
 * Checks Helpers in the test process: a game message serialized and read back as its base type,
 * piece ids, the mapping of forty-one-week plan values onto the campaign length, and money
 * formatting. The constructor loads the shipped data first. The week test changes the shared
 * World's goal and puts it back in finally, since other in-process tests read the same World.
 */
using UnityEngine;
using Xunit;

// The rules of Helpers that the jobs rest on. In-process tests share the engine's and the game's statics, so they run
// one at a time (the collection "InProcess").
[Collection("InProcess")]
public class HelpersTests
{
    public HelpersTests()
    {
        ShippedDataTests.EnsureLoaded();
    }

    [Fact]
    public void GameMessageRoundTripKeepsItsSubclass()
    {
        var sent = new GAMEMSG_ICONMOVEDATA { iType = (int)GAMEMSG.GAMEMSG_ICONMOVE, strUID = "1_0_2_0", lStateID = 2,
            vDestPos = new Vector3(1, 2, 3), IconData = new MAP_ICON_DATA { iStateID = 2, strIconUID = "1_0_2_0" } };

        // The message is read back as the base GAMEMSG_GENERIC; the IsType below requires the
        // concrete subclass, with its own fields, to come out.
        GAMEMSG_GENERIC received = Helpers.Deserialize<GAMEMSG_GENERIC>(Helpers.SerializeToByteArray(sent));

        var move = Assert.IsType<GAMEMSG_ICONMOVEDATA>(received);
        Assert.Equal(((int)GAMEMSG.GAMEMSG_ICONMOVE, "1_0_2_0", 2, 2), (move.iType, move.strUID, move.lStateID, move.IconData.iStateID));
        Assert.Equal(3f, move.vDestPos.z);
    }

    [Fact]
    public void PieceIdsRepeatForTheSameInputsAndTellPiecesApart()
    {
        Assert.Equal(Helpers.CreatePieceUID(10, 0, 2, 0), Helpers.CreatePieceUID(10, 0, 2, 0));
        // An HQ upgrade finds the piece it replaces from the level-1 type (World.UpgradeHQInState).
        Assert.Equal(Helpers.CreatePieceUID((int)PIECE_TYPE.REP_HEADQUARTERS2 - 1, 1, 2, 0), Helpers.CreatePieceUID((int)PIECE_TYPE.REP_HEADQUARTERS1, 1, 2, 0));
        // Joined with no separator, 1 then 11 and 11 then 1 would both read 111; the ids must
        // still differ.
        Assert.NotEqual(Helpers.CreatePieceUID(1, 11, 2, 0), Helpers.CreatePieceUID(11, 1, 2, 0));
        Assert.NotEqual(Helpers.CreatePieceUID(10, 0, 2, 0), Helpers.CreatePieceUID(10, 0, 2, 1));
    }

    [Fact]
    public void WeeksOfTheFortyOneWeekPlanScaleToTheCampaignLength()
    {
        // Uses the running World if there is one and makes one otherwise, so the test works alone
        // or after others.
        World world = World.g_World ?? new GameObject("World").AddComponent<World>();
        int goal = world.GetWeekGoal();
        try
        {
            // With a 41-week goal a plan week maps to itself; with 21 weeks, week 20 maps to 10
            // and week 41 to 21, so the plan's last week lands on the campaign's last week.
            world.SetWeekGoal(41);
            Assert.Equal(25, Helpers.GetActualWeekFromFortyOneWeekValue(25));
            world.SetWeekGoal(21);
            Assert.Equal(10, Helpers.GetActualWeekFromFortyOneWeekValue(20));
            Assert.Equal(21, Helpers.GetActualWeekFromFortyOneWeekValue(41));
        }
        finally
        {
            world.SetWeekGoal(goal);
        }
    }

    [Fact]
    public void MoneyIsWrittenWithThousandsAndSign()
    {
        Assert.Equal("$25,000", Helpers.FormatMoneyToString(25000, false));
        // In short form -25000 becomes -$25 plus the localized thousands suffix, while 999, below
        // a thousand, keeps its digits with no suffix.
        Assert.Equal("-$25" + Localization.GetString("Common", "ThousandShort"), Helpers.FormatMoneyToString(-25000, true));
        Assert.Equal("$999", Helpers.FormatMoneyToString(999, true));
    }
}
