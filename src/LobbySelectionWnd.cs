using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The list of open multiplayer lobbies in NewGameScene: refresh it, join the selected lobby (asking
/// for the password of a private one) or create a new game.
/// </summary>
public class LobbySelectionWnd : MonoBehaviour
{
    public ListboxManager m_lobbyList;
    public PasswordEntryWnd m_passwordEntryWnd;

    public static LobbySelectionWnd g_lobbySelectionWnd = null;
    private static bool g_bIsVisible = false;

    private List<SessionData> m_lobbies = new List<SessionData>();
    private int m_selectedIndex = -1;

    private void Awake()
    {
        g_lobbySelectionWnd = this;
        m_lobbyList.OnEntrySelected += OnSelectLobby;
    }

    /// <summary>
    /// The list comes back later, through MPAdapter.LobbyDataPrecached and PopulateLobbies.
    /// </summary>
    public void RefreshLobbyList()
    {
        m_lobbyList.ClearList();
        m_lobbies.Clear();
        m_selectedIndex = -1;
        MPAdapter.GetInstance().UpdateServerList();
    }

    public void PopulateLobbies(List<SessionData> lobbies)
    {
        m_lobbyList.ClearList();
        m_lobbies = new List<SessionData>(lobbies);
        m_selectedIndex = -1;
        foreach (SessionData session in m_lobbies)
        {
            m_lobbyList.AppendEntry(session, (int index, GameObject entry) =>
            {
                entry.GetComponentInChildren<Text>().text = session.szGameName + " - " + session.szPlayerName;
            });
        }
    }

    /// <summary>
    /// Called by the list when a lobby is picked, -1 for none.
    /// </summary>
    public void OnSelectLobby(int index)
    {
        m_selectedIndex = index;
    }

    public void onClickButton_Refresh()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Click);
        RefreshLobbyList();
    }

    public void onClickButton_Join()
    {
        if (m_selectedIndex < 0 || m_selectedIndex >= m_lobbies.Count)
            return;

        SoundSystem.PlaySound(SoundFxType.Button_Ok);
        SessionData session = m_lobbies[m_selectedIndex];
        if (!session.bPrivate)
        {
            JoinLobby(session);
            return;
        }

        m_passwordEntryWnd.Open(session.szGameName, (string password) =>
        {
            if (LobbyData.HashPassword(password, session.netID) == session.szGamePassword)
            {
                m_passwordEntryWnd.Close();
                JoinLobby(session);
            }
            else
            {
                m_passwordEntryWnd.ClearPassword();
            }
        });
    }

    /// <summary>
    /// As for an invitation: the lobby ID stands as the host ID until the lobby is entered.
    /// MPAdapter.LobbyEnteredImpl then moves the screen on to the guest's candidate.
    /// </summary>
    private void JoinLobby(SessionData session)
    {
        MPAdapter adapter = MPAdapter.GetInstance();
        adapter.SetHostID(session.netID);
        adapter.JoinGame(false);
        NewGameScreenController.g_newGameSetup.OnClickJoinGame(session.iParty);
    }

    public void onClickButton_Create()
    {
        NewGameScreenController.g_newGameSetup.OnClickCreateGame();
    }

    public static bool IsVisible()
    {
        return g_bIsVisible;
    }

    private void OnDisable()
    {
        g_bIsVisible = false;
    }

    private void OnEnable()
    {
        g_bIsVisible = true;
    }
}
