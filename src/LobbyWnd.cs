using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The multiplayer waiting room in NewGameScene: the game's settings, the host and the guest with
/// their candidates and ready state. The host starts the game once both are ready.
/// </summary>
public class LobbyWnd : MonoBehaviour
{
    public Text m_gameNameText;
    public Text m_gameSpeedText;
    public GameObject m_privateIcon;
    public Text m_hostNameText;
    public Text m_hostCandidateText;
    public GameObject m_hostReadyIcon;
    public Text m_guestNameText;
    public Text m_guestCandidateText;
    public GameObject m_guestReadyIcon;
    public Button m_startButton;
    public Button m_kickButton;
    public Button m_inviteButton;

    public static LobbyWnd g_lobbyWnd = null;
    private static bool g_bIsVisible = false;

    private void Awake()
    {
        g_lobbyWnd = this;
    }

    /// <summary>
    /// Start, kick and invite are the host's. The host is known only once the lobby is created, so
    /// this runs again then.
    /// </summary>
    public void Initialize()
    {
        bool isHost = MPAdapter.GetInstance().IsHost();
        m_startButton.gameObject.SetActive(isHost);
        m_kickButton.gameObject.SetActive(isHost);
        m_inviteButton.gameObject.SetActive(isHost);
        UpdateReadyStatus();
    }

    public void FillOutData(GameSetupData data)
    {
        FillOutWorldSettings(data);
        FillOutHostInfo(data.playerSettings[0]);
        FillOutGuestInfo(data.playerSettings[1]);
    }

    public void FillOutWorldSettings(GameSetupData data)
    {
        m_gameNameText.text = data.szGameNameValue;
        m_gameSpeedText.text = Localization.GetString("CandidateSelectWnd", ((GameSpeedCategories)data.iGameSpeed).ToString());
        m_privateIcon.SetActive(!string.IsNullOrEmpty(data.szPassword));
    }

    public void FillOutHostInfo(PlayerSettings settings)
    {
        m_hostNameText.text = settings.szManager;
        m_hostCandidateText.text = GetCandidateName(settings.szCandidateID);
    }

    public void FillOutGuestInfo(PlayerSettings settings)
    {
        m_guestNameText.text = settings.szManager;
        m_guestCandidateText.text = GetCandidateName(settings.szCandidateID);
    }

    private static string GetCandidateName(string candidateID)
    {
        CCandidateInfo candidate = DataManager.GetCandidateInfo(candidateID);
        return candidate != null ? candidate.CalcFullname() : "";
    }

    public void UpdateReadyStatus()
    {
        MPAdapter adapter = MPAdapter.GetInstance();
        m_hostReadyIcon.SetActive(adapter.IsHostReady());
        m_guestReadyIcon.SetActive(adapter.IsGuestReady());
        m_startButton.interactable = adapter.IsHost() && adapter.BothPlayersReady();
    }

    /// <summary>
    /// Toggles this player's ready state; the change shows when the message comes back.
    /// </summary>
    public void onClickButton_Ready()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Click);
        MPAdapter.GetInstance().SendPlayerReady();
    }

    public void onClickButton_Start()
    {
        MPAdapter adapter = MPAdapter.GetInstance();
        if (adapter.IsHost() && adapter.BothPlayersReady())
        {
            SoundSystem.PlaySound(SoundFxType.Button_Ok);
            adapter.SendStartGame();
        }
    }

    public void onClickButton_Kick()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Click);
        MPAdapter.GetInstance().Kick();
    }

    public void onClickButton_Invite()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Click);
        MPAdapter.GetInstance().Invite();
    }

    public void onClickButton_ChangeCandidate()
    {
        if (MPAdapter.GetInstance().IsHost())
        {
            NewGameScreenController.g_newGameSetup.ChangeSelectionModeToHostCandidate();
        }
        else
        {
            NewGameScreenController.g_newGameSetup.ChangeSelectionModeToGuestCandidate();
        }
    }

    /// <summary>
    /// Same as Back in the lobby: leaves it and returns to the lobby list.
    /// </summary>
    public void onClickButton_Leave()
    {
        NewGameScreenController.g_newGameSetup.OnPreviousButton();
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
