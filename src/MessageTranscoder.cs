/*
 * Packs multiplayer messages into a byte block and reads them back, using static helpers only.
 * Encoders append at messageBlockHolder.messageLength and advance it, while decoders read from
 * messagePos and advance that, so writing and reading keep separate cursors. Typed messages begin
 * with an 8-byte message ID, so a reader calls GetMessageType first and then the matching Decode
 * method, which expects the cursor to be past the ID. The composite encoders and decoders call the
 * ulong, int, bool and string primitives in one fixed field order, and both sides must keep that
 * order in step.
 */
using UnityEngine;
using Steamworks;
using System;
using System.Text;

class MessageTranscoder
{
	static MessageTranscoder g_msgTranscoder;
	
	public static MessageTranscoder GetInstance()
	{
		return g_msgTranscoder;
	}

	/// <summary>
	/// Reads the 8-byte ID at the read cursor and leaves the cursor on the payload, ready for the
	/// matching Decode call.
	/// </summary>
	public static MultiplayerMsgIDs GetMessageType(MessageBlockHolder messageBlockHolder)
	{
		ulong id = 0;
		DecodeUINT64(messageBlockHolder, ref id);
		return (MultiplayerMsgIDs)id;
	}

	public static void EncodeMessageType(ref MessageBlockHolder messageBlockHolder, MultiplayerMsgIDs messageType)
	{
		ulong id = (ulong)messageType;
		EncodeUINT64(ref messageBlockHolder, id);
	}

	/**
	 * Lobby encoding.
	 */
	public static void EncodeNotifyHostOfJoin(ref MessageBlockHolder messageBlockHolder)
	{
		EncodeMessageType(ref messageBlockHolder, MultiplayerMsgIDs.MP_MSG_JOINED_GAME_DATA);
	}

	/// <summary>
	/// Reads nothing from the block, because the join message carries only its ID; the guest is
	/// taken from the holder's sender.
	/// </summary>
	public static void DecodeNotifyHostOfJoin(MessageBlockHolder messageBlockHolder, ref CSteamID guest)
	{
		guest = messageBlockHolder.sender;
	}

	public static void EncodeLobbyChat(ref MessageBlockHolder messageBlockHolder, char[] chatMessage, int length)
	{
		EncodeMessageType(ref messageBlockHolder, MultiplayerMsgIDs.MP_MSG_LOBBY_CHAT_MSG);
		char[] ary = chatMessage;
		EncodeCString(ref messageBlockHolder, ary, length);
	}

	/// <summary>
	/// The length argument is passed on but not used, since DecodeCString takes the byte count from
	/// the 8-byte prefix.
	/// </summary>
	public static void DecodeLobbyChat(MessageBlockHolder messageBlockHolder, ref char[] chatMessage, int length)
	{
		DecodeCString(messageBlockHolder, ref chatMessage, length);
	}
	
	/**
	 * Game encoding.
	 */
	public static void EncodeChat(ref MessageBlockHolder messageBlockHolder, char[] chatMessage, int length)
	{
		EncodeMessageType(ref messageBlockHolder, MultiplayerMsgIDs.MP_MSG_GAME_CHAT);
		char[] ary = chatMessage;
		EncodeCString(ref messageBlockHolder, ary, length);
	}

	public static void DecodeChat(MessageBlockHolder messageBlockHolder, ref char[] chatMessage, int length)
	{
		DecodeCString(messageBlockHolder, ref chatMessage, length);
	}
	
	/// <summary>
	/// Writes no message ID. The layout is five 4-byte ints, six 1-byte bools, then the name
	/// string; for the name "Abc" that is 20 + 6 + 8 + 3 = 37 bytes.
	/// </summary>
	public static void EncodeNewGameSetupStruct(ref MessageBlockHolder messageBlockHolder, GameSetupData gameSetupDataStruct)
	{
		EncodeInt(ref messageBlockHolder, gameSetupDataStruct.startingFunds);
		EncodeInt(ref messageBlockHolder, gameSetupDataStruct.iCampaignLength);
		EncodeInt(ref messageBlockHolder, gameSetupDataStruct.iGameSpeed);
		EncodeInt(ref messageBlockHolder, gameSetupDataStruct.iDifficulty);
		EncodeInt(ref messageBlockHolder, gameSetupDataStruct.iWeekFrequency);
		EncodeBool(ref messageBlockHolder, gameSetupDataStruct.bRandomPopulation);
		EncodeBool(ref messageBlockHolder, gameSetupDataStruct.bRandomDemographics);
		EncodeBool(ref messageBlockHolder, gameSetupDataStruct.bRandomWealth);
		EncodeBool(ref messageBlockHolder, gameSetupDataStruct.bRandomImportance);
		EncodeBool(ref messageBlockHolder, gameSetupDataStruct.bDisableRandomEvents);
		EncodeBool(ref messageBlockHolder, gameSetupDataStruct.bOpponentIsAI);
		// A null name is turned into "", so it encodes as an 8-byte zero count with no characters.
		if (gameSetupDataStruct.szGameNameValue == null)
		{
			gameSetupDataStruct.szGameNameValue = "";
		}
		char[] aryName = gameSetupDataStruct.szGameNameValue.ToCharArray();
		EncodeCString(ref messageBlockHolder, aryName, aryName.Length);
	}
	
	/// <summary>
	/// Must read fields in exactly the encode order; swapping any two fields shifts every later
	/// field by the wrong width.
	/// </summary>
	public static void DecodeNewGameSetupStruct(MessageBlockHolder messageBlockHolder, ref GameSetupData gameSetupDataStruct)
	{
		DecodeInt(messageBlockHolder, ref gameSetupDataStruct.startingFunds);
		DecodeInt(messageBlockHolder, ref gameSetupDataStruct.iCampaignLength);
		DecodeInt(messageBlockHolder, ref gameSetupDataStruct.iGameSpeed);
		DecodeInt(messageBlockHolder, ref gameSetupDataStruct.iDifficulty);
		DecodeInt(messageBlockHolder, ref gameSetupDataStruct.iWeekFrequency);
		DecodeBool(messageBlockHolder, ref gameSetupDataStruct.bRandomPopulation);
		DecodeBool(messageBlockHolder, ref gameSetupDataStruct.bRandomDemographics);
		DecodeBool(messageBlockHolder, ref gameSetupDataStruct.bRandomWealth);
		DecodeBool(messageBlockHolder, ref gameSetupDataStruct.bRandomImportance);
		DecodeBool(messageBlockHolder, ref gameSetupDataStruct.bDisableRandomEvents);
		DecodeBool(messageBlockHolder, ref gameSetupDataStruct.bOpponentIsAI);
		// Starts with an empty array; DecodeCString replaces it with one sized from the prefix,
		// and the zero length is ignored.
		char[] name = new char[0];
		uint length = 0;
		DecodeCString(messageBlockHolder, ref name, (int)length);
		gameSetupDataStruct.szGameNameValue = new string(name);
	}

	/// <summary>
	/// Writes the two strings first, then four ints and a bool, which is the order
	/// DecodePlayerSettingsStruct reads them in.
	/// </summary>
	public static void EncodePlayerSettingsStruct(ref MessageBlockHolder messageBlockHolder, PlayerSettings playerSettingsStruct)
	{
		char[] manager = playerSettingsStruct.szManager.ToCharArray();
		EncodeCString(ref messageBlockHolder, manager, manager.Length);
		char[] candidateID = playerSettingsStruct.szCandidateID.ToCharArray();
		EncodeCString(ref messageBlockHolder, candidateID, candidateID.Length);
		EncodeInt(ref messageBlockHolder, playerSettingsStruct.iCandidateHomeState);
		EncodeInt(ref messageBlockHolder, playerSettingsStruct.iRunningMateHomeState);
		EncodeInt(ref messageBlockHolder, playerSettingsStruct.iIncumbency);
		EncodeInt(ref messageBlockHolder, playerSettingsStruct.iParty);
		EncodeBool(ref messageBlockHolder, playerSettingsStruct.bReadyToStart);
	}
	
	public static void DecodePlayerSettingsStruct(MessageBlockHolder messageBlockHolder, ref PlayerSettings playerSettingsStruct)
	{
		char[] manager = new char[0];
		int length = 0;
		DecodeCString(messageBlockHolder, ref manager, length);
		playerSettingsStruct.szManager = new string(manager);
		
		char[] candidateID = new char[0];
		DecodeCString(messageBlockHolder, ref candidateID, length);
		playerSettingsStruct.szCandidateID = new string(candidateID);
		
		DecodeInt(messageBlockHolder, ref playerSettingsStruct.iCandidateHomeState);
		DecodeInt(messageBlockHolder, ref playerSettingsStruct.iRunningMateHomeState);
		DecodeInt(messageBlockHolder, ref playerSettingsStruct.iIncumbency);
		DecodeInt(messageBlockHolder, ref playerSettingsStruct.iParty);
		DecodeBool(messageBlockHolder, ref playerSettingsStruct.bReadyToStart);
	}

	/// <summary>
	/// BitConverter uses the machine's native byte order, so encoder and decoder must run on
	/// platforms with the same endianness.
	/// </summary>
	public static void EncodeUINT64(ref MessageBlockHolder messageBlockHolder, ulong value)
	{
		uint startPos = messageBlockHolder.messageLength;
		uint size = sizeof(ulong);
		Array.Copy(BitConverter.GetBytes(value), 0, messageBlockHolder.messageBlock, startPos, size);
		messageBlockHolder.messageLength += size;
	}
	
	public static void DecodeUINT64(MessageBlockHolder messageBlockHolder, ref ulong value)
	{
		uint startPos = messageBlockHolder.messagePos;
		uint size = sizeof(ulong);
		byte[] bytes = new byte[size];
		Array.Copy(messageBlockHolder.messageBlock, startPos, bytes, 0, size);
		value = BitConverter.ToUInt64(bytes, 0);
		messageBlockHolder.messagePos += size;
	}
	
	public static void EncodeInt(ref MessageBlockHolder messageBlockHolder, int value)
	{
		uint startPos = messageBlockHolder.messageLength;
		uint size = sizeof(int);
		Array.Copy(BitConverter.GetBytes(value), 0, messageBlockHolder.messageBlock, startPos, size);
		messageBlockHolder.messageLength += size;
	}
	
	public static void DecodeInt(MessageBlockHolder messageBlockHolder, ref int value)
	{
		uint startPos = messageBlockHolder.messagePos;
		uint size = sizeof(int);
		byte[] bytes = new byte[size];
		Array.Copy(messageBlockHolder.messageBlock, startPos, bytes, 0, size);
		value = BitConverter.ToInt32(bytes, 0);
		messageBlockHolder.messagePos += size;
	}
	
	/// <summary>
	/// A bool takes one byte: GetBytes writes 1 for true and 0 for false, and ToBoolean reads any
	/// nonzero byte as true.
	/// </summary>
	public static void EncodeBool(ref MessageBlockHolder messageBlockHolder, bool value)
	{
		uint startPos = messageBlockHolder.messageLength;
		uint size = sizeof(bool);
		Array.Copy(BitConverter.GetBytes(value), 0, messageBlockHolder.messageBlock, startPos, size);
		messageBlockHolder.messageLength += size;
	}
	
	public static void DecodeBool(MessageBlockHolder messageBlockHolder, ref bool value)
	{
		uint startPos = messageBlockHolder.messagePos;
		uint size = sizeof(bool);
		byte[] bytes = new byte[size];
		Array.Copy(messageBlockHolder.messageBlock, startPos, bytes, 0, size);
		value = BitConverter.ToBoolean(bytes, 0);
		messageBlockHolder.messagePos += size;
	}

	/// <summary>
	/// Layout is an 8-byte character count followed by one ASCII byte per character; "hi" takes 8 +
	/// 2 = 10 bytes. Encoding.ASCII replaces non-ASCII characters with '?', so the byte count stays
	/// equal to length.
	/// </summary>
	public static void EncodeCString(ref MessageBlockHolder messageBlockHolder, char[] stringBlock, int length)
	{
		ulong byteLength = (ulong)length;
		EncodeUINT64(ref messageBlockHolder, byteLength);
		int startPos = (int)messageBlockHolder.messageLength;
		uint size = (uint)length;
		Encoding.ASCII.GetBytes(stringBlock, 0, length);
		Array.Copy(Encoding.ASCII.GetBytes(stringBlock, 0, length), 0, messageBlockHolder.messageBlock, startPos, (int)byteLength);
		messageBlockHolder.messageLength += size;
	}
	
	public static void DecodeCString(MessageBlockHolder messageBlockHolder, ref char[] stringBlock, int length)
	{
		ulong byteLength = 0;
		DecodeUINT64(messageBlockHolder, ref byteLength);
		uint startPos = messageBlockHolder.messagePos;
		ulong blockLength = (ulong)messageBlockHolder.messageBlock.LongLength;
		// The check is against the whole block, not messageLength. For example, a 100-byte block
		// read at position 90 with a prefix of 20 leaves 10 bytes available, so it throws.
		ulong available = blockLength > startPos ? blockLength - startPos : 0UL;
		if (byteLength > available)
		{
			throw new ArgumentOutOfRangeException("length", "String length exceeds the remaining message data.");
		}
		uint size = (uint)byteLength;
		stringBlock = new char[byteLength];
		byte[] stringBytes = new byte[size];
		Array.Copy(messageBlockHolder.messageBlock, startPos, stringBytes, 0, size);
		// Assigns a new array through the ref parameter instead of filling the caller's array in
		// place.
		stringBlock = Encoding.ASCII.GetString(stringBytes).ToCharArray();
		messageBlockHolder.messagePos += size;
	}
}
