/*
 * Round-trips the game's multiplayer setup messages through MessageTranscoder. Each test encodes
 * into a fresh MessageBlockHolder and copies only the written bytes into a block of that length.
 * It then decodes and compares every field. The new-game test also encodes the message type first
 * and checks that decoding ends exactly at the message's length.
 */
using Xunit;

public class MessageTranscoderTests
{
    // A message is encoded into a sender's block, sent as messageLength bytes and decoded from a block of that size.
    static MessageBlockHolder Received(MessageBlockHolder sent)
    {
        var received = new MessageBlockHolder(sent.messageLength);
        // Only the first messageLength bytes of the sender's block are copied; anything past them
        // stays behind.
        System.Array.Copy(sent.messageBlock, received.messageBlock, sent.messageLength);
        received.messageLength = sent.messageLength;
        return received;
    }

    [Fact]
    public void NewGameDataRoundTripKeepsEveryField()
    {
        // bRandomDemographics, bRandomImportance and bDisableRandomEvents are left unset, so the
        // decoded false values show that the unset flags between the set ones keep their own
        // places.
        var setup = new GameSetupData { startingFunds = 3, iCampaignLength = 26, iGameSpeed = 2, iDifficulty = 1, iWeekFrequency = 4,
            bRandomPopulation = true, bRandomWealth = true, bOpponentIsAI = true, szGameNameValue = "Campaign" };
        var sent = new MessageBlockHolder();
        MessageTranscoder.EncodeMessageType(ref sent, MultiplayerMsgIDs.MP_MSG_NEW_GAME_DATA);
        MessageTranscoder.EncodeNewGameSetupStruct(ref sent, setup);

        var received = Received(sent);
        // The message type is read first, before the struct, in the order the two encoders wrote
        // them.
        Assert.Equal(MultiplayerMsgIDs.MP_MSG_NEW_GAME_DATA, MessageTranscoder.GetMessageType(received));
        var decoded = new GameSetupData();
        MessageTranscoder.DecodeNewGameSetupStruct(received, ref decoded);
        // After decoding, the read position equals the length, so the type and the struct together
        // used every encoded byte and no more.
        Assert.Equal(received.messageLength, received.messagePos);
        Assert.Equal((3, 26, 2, 1, 4), (decoded.startingFunds, decoded.iCampaignLength, decoded.iGameSpeed, decoded.iDifficulty, decoded.iWeekFrequency));
        Assert.Equal((true, false, true, false, false, true), (decoded.bRandomPopulation, decoded.bRandomDemographics, decoded.bRandomWealth,
            decoded.bRandomImportance, decoded.bDisableRandomEvents, decoded.bOpponentIsAI));
        Assert.Equal("Campaign", decoded.szGameNameValue);
    }

    [Fact]
    public void PlayerDataRoundTripKeepsEveryField()
    {
        var player = new PlayerSettings { szManager = "Ann", szCandidateID = "CandidateBlue", iCandidateHomeState = 2,
            iRunningMateHomeState = 1, iIncumbency = 0, iParty = 1, bReadyToStart = true };
        var sent = new MessageBlockHolder();
        // No message type is encoded here, so the struct's bytes start at the front of the block.
        MessageTranscoder.EncodePlayerSettingsStruct(ref sent, player);

        var decoded = new PlayerSettings();
        MessageTranscoder.DecodePlayerSettingsStruct(Received(sent), ref decoded);
        Assert.Equal(("Ann", "CandidateBlue", 2, 1, 0, 1, true), (decoded.szManager, decoded.szCandidateID, decoded.iCandidateHomeState,
            decoded.iRunningMateHomeState, decoded.iIncumbency, decoded.iParty, decoded.bReadyToStart));
    }
}
