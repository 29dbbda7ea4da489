/*
 * Runs the options screen. On start it loads stored preferences into the controls, hooks every
 * toggle to a save, and fills the resolution and graphics quality dropdowns from the screen and
 * quality settings. Every change, whether from those listeners or from the public onX handlers,
 * goes through UpdateSettings, which saves the popup's state and applies it. Each frame it shows
 * or hides the done, main-menu and save/load buttons depending on whether a game session is
 * running. A static flag, kept current by Start, OnEnable, OnDisable and the close paths, lets
 * PopupManager.IsShowingAPopup ask whether an options popup is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class OptionsPopup : MonoBehaviour {
    public Toggle m_Toggle_Fullscreen;
    public Toggle m_Toggle_AntiAliasing;
    public Toggle m_Toggle_MotionBlur;
    public Toggle m_Toggle_AutoSave;
    public Toggle m_Toggle_ShowHelp;
    public Dropdown m_ResolutionsDropdown; //contains available resolutions
    public Dropdown m_GFXQualityDropdown;  //contains a dropdown of GFX quality options
    public Button m_DoneBtn;
    public Button m_DoneBtn_Centered;
    public Button m_BackToMainMenuBtn;
    public Button m_SaveLoadBtn;
    public Slider m_MusicSlider;
    public Slider m_SoundSlider;

    private List<Resolution> m_listScreenResolutions; //list of available screen resolutions
    private List<string> m_listGFXQuality;   //list of available GFX qualities
    /// <summary>
    /// Both stay -1 unless something assigns them; the PrefsData constructor copies them as they
    /// are.
    /// </summary>
    public int m_intResolutionWidth = -1;	   //the resulting resolutions to use
    public int m_intResolutionHeight = -1;

    /// <summary>
    /// Static, so every instance shares this one flag; IsVisible reports it.
    /// </summary>
    private static bool m_bIsVisible = false;

    // Use this for initialization
    void Start() {
        m_bIsVisible = true;

        //do we currently have a save tested? we only have one save so to speak so only one prefs will be created
        //if the prefs has never been saved we fill out the options with default values.
        //however if there is data available, use that data
        SaveAndLoadPrefs.PrefsData prefsData = SaveAndLoadPrefs.LoadOptions();
        if (prefsData != null) {
            // Stored data is loaded before the listeners below are attached, so filling the
            // toggles here does not trigger a save through them.
            prefsData.LoadDataIntoPopup(this);
        }

        //add listeners so that when the user changes the value it gets saved
        m_Toggle_Fullscreen.onValueChanged.AddListener(delegate {
            UpdateSettings();
        });
        m_Toggle_AntiAliasing.onValueChanged.AddListener(delegate {
            UpdateSettings();
        });
        m_Toggle_MotionBlur.onValueChanged.AddListener(delegate {
            UpdateSettings();
        });
        m_Toggle_AutoSave.onValueChanged.AddListener(delegate {
            UpdateSettings();
        });
        m_Toggle_ShowHelp.onValueChanged.AddListener(delegate {
            UpdateSettings();
        });

        //fill the dropdowns with resolution and gfx data
        m_ResolutionsDropdown.ClearOptions();
        m_GFXQualityDropdown.ClearOptions();

        #region populate resolutions dropdown
        m_listScreenResolutions = new List<Resolution>();
        List<string> dropDownResolutions = new List<string>();

        Resolution[] resolutions = Screen.resolutions;
        //reverse it
        System.Array.Reverse(resolutions);

        int intCounter = 0;
        int intCurr = 0;
        //iterate resolutions
        foreach(Resolution res in resolutions) {
            float fRatio = res.width / res.height;
            bool bRatioIsValid = false;
            if (fRatio == 1.0f || fRatio == (16 / 9) || fRatio == (16 / 10) || fRatio == (4 / 3)
                || fRatio == (5 / 4)) {
                bRatioIsValid = true;
            }

            // Only landscape modes at least 1024 pixels wide get in, and only if the ratio test
            // above also passed.
            if (res.width >= 1024 && res.width > res.height && bRatioIsValid) {
                string strResolution = res.width + " x " + res.height;
                //don't add duplicates
                if (!dropDownResolutions.Contains(strResolution)) {
                    dropDownResolutions.Add(strResolution);
                    m_listScreenResolutions.Add(res);   //probably won't need this

                    //check to see if this is our preferred resolution, if it is then set the dropdown to this resolution
                    if (prefsData.m_iPreferredScreenHeight == res.height && prefsData.m_iPreferredScreenWidth == res.width) {
                        // The preferred mode's index among the labels becomes the selection; if no
                        // mode matches, intCurr stays 0 and the first entry is selected.
                        intCurr = dropDownResolutions.Count - 1;
                    }
                }
                intCounter++;
            }
        }
        m_ResolutionsDropdown.AddOptions(dropDownResolutions);
        // SetValueWithoutNotify changes the selection without firing onValueChanged, so setting up
        // the dropdown does not trigger a save.
        m_ResolutionsDropdown.SetValueWithoutNotify(intCurr);

        #endregion populate resolutions dropdown

        #region populate gfx quality dropdown
        // Options are added in the order of QualitySettings.names, so a dropdown index equals the
        // quality level index.
        string[] strQualityNames = QualitySettings.names;
        m_listGFXQuality = new List<string>();
        for (int i = 0; i < strQualityNames.Length; i++) {
            m_listGFXQuality.Add(strQualityNames[i]);
        }
        m_GFXQualityDropdown.AddOptions(m_listGFXQuality);

        // -1 means no quality choice was stored, and in that case the first quality level is
        // shown.
        if (prefsData.m_iPreferredGFXQuality != -1) {
            m_GFXQualityDropdown.SetValueWithoutNotify(prefsData.m_iPreferredGFXQuality);
        }
        else {
            m_GFXQualityDropdown.SetValueWithoutNotify(0);
        }

        #endregion populate gfx quality dropdown
    }

    #region Update
    // Update is called once per frame
    void Update() {
        // While a session is running, the side-by-side done and main-menu buttons are shown;
        // otherwise only the centered done button is shown.
        if (Game.IsGameSessionInProgress()) {
            m_DoneBtn_Centered.gameObject.SetActive(false);
            m_DoneBtn.gameObject.SetActive(true);
            m_BackToMainMenuBtn.gameObject.SetActive(true);
            // Save/load is offered only in a game that is not multiplayer and that World does not
            // report as post-election.
            if (!Game.g_game.IsMultiplayer() && !World.g_World.IsPostElection())
            {
                m_SaveLoadBtn.gameObject.SetActive(true);
            }
            else
            {
                m_SaveLoadBtn.gameObject.SetActive(false);
            }
        }
        else {
            m_DoneBtn_Centered.gameObject.SetActive(true);
            m_DoneBtn.gameObject.SetActive(false);
            m_BackToMainMenuBtn.gameObject.SetActive(false);
            m_SaveLoadBtn.gameObject.SetActive(false);
        }
    }

    #endregion Update

    public void onToggle_Fullscreen() {
        UpdateSettings();
    }

    public void onToggle_AntiAlias() {
        UpdateSettings();
    }

    public void onToggle_MotionBlur() {
        UpdateSettings();
    }

    public void onToggle_AutoSave() {
        UpdateSettings();
    }

    public void onToggle_ShowHelp() {
        UpdateSettings();
    }

    public void onChangedResolution() {
        //called when a change is detected
        UpdateSettings();
    }

    public void onChangedGFXQuality() {
        UpdateSettings();
    }

    public void onMusicSliderChanged() {
        UpdateSettings();
    }

    public void onSoundSliderChanged() {
        UpdateSettings();
    }

    public void UpdateSettings() {
        // The state that SaveOptions captures from this popup goes straight to ApplySettings, so
        // each change is both stored and applied.
        SaveAndLoadPrefs.ApplySettings(SaveAndLoadPrefs.SaveOptions(this));
    }

    #region Buttons

    public void onClickButton_Back() {
        // Saving runs before Destroy so the last control values are kept. Destroy takes effect at
        // the end of the frame, and OnDisable then clears the flag again.
        UpdateSettings();
        SoundSystem.PlaySound(SoundFxType.Button_Back);
        Object.Destroy(gameObject);
        m_bIsVisible = false;
    }

    public void onClickButton_MainMenu() {
        SoundSystem.PlaySound(SoundFxType.Button_Back);
        // The player is asked to confirm first; leaving happens only in the callback, when the
        // answer is yes.
        PopupManager.UnhidePopup_MessageBox(
            new MessageBox.MessageBoxInfo()
            {
                title = Localization.GetString("Common", "ReturnToTitle"),
                message = Localization.GetString("Common", "ReturnToTitleMsg"),
                isYesNo = true,
                callback = (wasYes) =>
                {
                    if (wasYes)
                    {
                        Game.g_game.EndGame();
                        OptionsPopup.m_bIsVisible = false;
                        Game.g_game.ExitToMainMenu();
                    }
                },
            }
        );
    }

    public void onClickButton_HowToPlay() {
        SoundSystem.PlaySound(SoundFxType.Button_Ok);
        PopupManager.UnhidePopup_Tutorial();
    }

    public void onClickButton_SaveLoad() {
        SoundSystem.PlaySound(SoundFxType.Button_Ok);
        PopupManager.UnhidePopup_LoadGame();
    }

    #endregion Buttons

    public static bool IsVisible() {
        return m_bIsVisible;
    }

    /// <summary>
    /// Keeps the flag correct when the popup is deactivated rather than destroyed, for example by
    /// PopupManager.HidePopupsForInterview, and sets it again when the popup is reactivated.
    /// </summary>
    void OnDisable() {
        m_bIsVisible = false;
    }

    void OnEnable() {
        m_bIsVisible = true;
    }
}
