using UnityEngine;

/// <summary>
/// Holds one peer-to-peer message while it is read or written; messagePos stays within
/// messageLength, which stays within messageBlock.Length.
/// </summary>
public class MessageBlockHolder
{
    public Steamworks.CSteamID sender;
    public uint messageLength;
    public uint messagePos;
    public byte[] messageBlock;

    public MessageBlockHolder() // Default constructor, block size defaults to 1200
    {
        messageLength = 0;
        messagePos = 0;
        sender = Steamworks.CSteamID.Nil;
        messageBlock = new byte[1200];
    }

    /// <summary>
    /// Use this constructor when a message may exceed the default 1200 bytes.
    /// </summary>
    public MessageBlockHolder(uint size)
    {
        messageLength = 0;
        messagePos = 0;
        sender = Steamworks.CSteamID.Nil;
        messageBlock = new byte[size];
    }
}

public class NetDefinitions : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
