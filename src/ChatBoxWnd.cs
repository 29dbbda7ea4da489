using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game chat between the two players of a multiplayer game. Messages go out as game requests,
/// so each one comes back to its sender too and is shown once on both sides.
/// </summary>
public class ChatBoxWnd : MonoBehaviour
{
    public GameObject m_container;
    public InputField m_messageInput;
    public Text m_messageLog;

    public static ChatBoxWnd g_instance = null;

    private void Awake()
    {
        g_instance = this;
        // The chat starts closed; MainGameWnd opens it with the chat button or the T key.
        m_container.SetActive(false);
    }

    /// <summary>
    /// While the chat is open, keys go to the chat rather than to the camera or the cheats.
    /// </summary>
    public static bool IsTypingInChat()
    {
        return g_instance != null && g_instance.m_container.activeInHierarchy;
    }

    public void onClickButton_Send()
    {
        string msg = m_messageInput.text;
        if (string.IsNullOrEmpty(msg))
            return;
        Game.g_game.SendChatMessage(msg);
        m_messageInput.text = "";
    }

    public void OnMessageRecieved(string msg, int playerID)
    {
        string line = World.g_World.GetPlayer(playerID).GetCandidate().CalcFullname() + ": " + msg;
        m_messageLog.text = string.IsNullOrEmpty(m_messageLog.text) ? line : m_messageLog.text + "\n" + line;
    }
}
