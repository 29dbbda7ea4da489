/*
 * Title screen controller. On start it plays the title music, clears any multiplayer game data
 * left from an earlier session, disables multiplayer when Steam is not initialized, applies saved
 * options and shows the application version. Its buttons either open popups or load the shared
 * new-game scene, with the mode set through Game.g_game.isSimulationMode and, for multiplayer, the
 * host ID.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class TitleScreenWnd : MonoBehaviour 
{

    public Button multiplayerButton;
    public Button simulationButton;


    public GameObject m_CharacterGroup;
    public GameObject m_Canvas;
    public Text m_VersionString;


	void Start()
	{
        MusicSystem.PlayMusic(MusicTrackType.Title, 0.1f);

        // Clearing here means returning to the title drops the multiplayer state of any previous
        // game.
        MPAdapter.GetInstance().ClearGameData();

        if (SteamManager.Initialized == false)
        {
            //if the steam api is not initialized disable the host game button.
            multiplayerButton.interactable = false;
        }

        //Apply the saved preferences
        SaveAndLoadPrefs.ApplySettings(SaveAndLoadPrefs.LoadOptions());

        // Application.version is the version string from the player settings.
        m_VersionString.text = Application.version + "";
    }
	
	void Update () 
	{
	
	}


    /// <summary>
    /// Clears the simulation flag, because a previous Simulate click would otherwise carry over
    /// into this scene load.
    /// </summary>
    public void onClickButton_PlayGame()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Ok);

        Game.g_game.isSimulationMode = false;
        SceneManager.LoadScene("NewGameScene");
    }

    public void onClickButton_Multiplayer()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Ok);

        // The local player becomes host. isSimulationMode is cleared as in onClickButton_PlayGame,
        // because a previous Simulate click would otherwise carry over.
        Game.g_game.isSimulationMode = false;
        MPAdapter.GetInstance().SetHostID(MPAdapter.GetInstance().GetPlayerID());

        SceneManager.LoadScene("NewGameScene");
    }

    /// <summary>
    /// Play, Multiplayer and Simulate all load NewGameScene. Only this flag and the host ID
    /// distinguish the three modes there.
    /// </summary>
    public void onClickButton_Simulate()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Ok);

        Game.g_game.isSimulationMode = true;
        SceneManager.LoadScene("NewGameScene");
    }

    public void onClickButton_HowToPlay()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Ok);
        PopupManager.UnhidePopup_Tutorial();
    }

    public void onClickButton_LoadGame()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Ok);
        PopupManager.UnhidePopup_LoadGame();
    }

    public void onClickButton_Options()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Ok);
        PopupManager.UnhidePopup_Options();
    }

    /// <summary>
    /// Unlike the other buttons, this one plays no click sound.
    /// </summary>
    public void onClickButton_Credits()
    {
        PopupManager.UnhidePopup_Credits();
    }

    /// <summary>
    /// Application.Quit has no effect in the editor.
    /// </summary>
    public void onClickButton_ExitGame()
    {
        Application.Quit();
    }
}
