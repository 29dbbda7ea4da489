/*
 * Drives the popup for building or upgrading the current player's headquarters in the state that
 * player is in. Start reads the player, state, HQ level and HQ type from World. It fills the
 * progress, current-effects, next-effects, state-name and cost sub-panels, sets the title and
 * button text to build or upgrade, and disables the button when the cost can't be afforded. Start
 * also turns on the secondary 3D camera, and Update polls until that camera's render texture
 * exists, then shows it in the raw image. Confirming requests type + 1. Hide turns the camera off
 * and destroys the popup, and a static flag tracks whether the popup is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeHQPopup : MonoBehaviour
{
    public Text              m_ScreenTitle;
    public Image             HeadquarterImage;
    public RawImage          HQRawImage;
    public Progress_Icon_Panel Current_Progress_Panel;
    public UpgradeHQ_Effects_Panel Effects_Panel;
    public UpgradeHQ_Effects_Panel Upgraded_Effects_Panel;
    public UpgradeHQ_State_Panel State_Panel;
    public Cost_Panel     StaminaMoneyCost_Panel;
    private int iHQTypeToBuild = 1;

    public Sprite         placeholderSprite;

    public RenderTexture HQCamRenderTexture;

    public Button m_UpgradeHQBtn;

   /// <summary>
   /// The flag is static, so other code can call IsVisible without a reference to the popup. Start
   /// and OnEnable set it; OnDisable and Hide clear it.
   /// </summary>
   private static bool g_bIsVisible;
   public static bool IsVisible() { return g_bIsVisible; }

    /// <summary>
    /// These are cached once in Start. The cost, effects, state name and button handlers all read
    /// them afterwards.
    /// </summary>
    private int CurrentPlayerNum = 0;
    private int CurrentStateNum  = 0;
    private int CurrentLevel     = 0;
    private int CurrentType      = 0;

    void Start()
    {
        g_bIsVisible = true;
        // The order is fixed: the state depends on the player, and the level and type depend on
        // both the player and the state.
        CurrentPlayerNum = World.g_World.GetCurrentPlayerID();
        CurrentStateNum = World.g_World.GetStatePlayerIsIn(CurrentPlayerNum).GetStateID();
        CurrentLevel = World.g_World.GetPlayer(CurrentPlayerNum).GetHQLevelInState(CurrentStateNum);
        CurrentType = World.g_World.GetPlayer(CurrentPlayerNum).GetHQTypeInState(CurrentStateNum);

        UpdateProgressPanel(CurrentLevel);

        CloseUpHQObject.SetCurHQ(CurrentPlayerNum, CurrentLevel);

        if (CurrentLevel == 0)
        {
            // No HQ yet, new HQ,  must be pressing the build button, not the upgrade
            m_ScreenTitle.text = "Build Headquarters";
            Helpers.ChangeButtonText(m_UpgradeHQBtn.gameObject, "Build");
        }
        else
        {
            m_ScreenTitle.text = "Upgrade Headquarters";
            Helpers.ChangeButtonText(m_UpgradeHQBtn.gameObject, "Upgrade");
        }

        // The current type fills the left effects panel and type + 1 fills the upgraded panel.
        // DataManager.HQData must therefore have an entry at CurrentType + 1.
        UpgradeHQ_Effects_Panel_Info effectsInfo = SetupEffectsInfo(CurrentType);
        UpdateEffectsPanel(effectsInfo);

        effectsInfo = SetupEffectsInfo(CurrentType + 1);
        UpdateUpgradedEffectsPanel(effectsInfo);

        UpgradeHQ_State_Panel_Info stateInfo = SetupStateInfo();
        UpdateStatePanel(stateInfo);

        // costInfo is kept so the affordability check further down can use it.
        Cost_Info costInfo = SetupCostPanelInfo();
        UpdateCostPanelInfo(costInfo);

        // The static image is hidden because the raw image shows the live camera view instead.
        HeadquarterImage.enabled = false;

        // Turn on the 3D HQ Camera
        MainGameWnd.g_MainGameWnd.m_SecondaryCam_3DScene.gameObject.SetActive(true);
        // Clearing the texture makes Update start polling for the camera's render texture.
        HQRawImage.texture = null;

        // Affordability is checked only once, here. Nothing in this class turns the button back on
        // while the popup is open.
        if (m_UpgradeHQBtn != null)
        {
            if (costInfo.CanLocalPlayerAffordThis(true) == false)
            {
                m_UpgradeHQBtn.interactable = false;
            }
        }
    }

    public void Update()
    {
        // To work around the multiple camera bug, once we get a camera, we must drop the
        // reference to any camera.

        // This number is to protect against the main game camera getting screwed up when the Secondary
        // camera renders to HQ
        if (HQRawImage.texture == null)
        {
            // Searches for the camera by name every frame until the texture is bound. If no object
            // has that name, Find returns null and this line throws.
            Camera cam = GameObject.Find("3DSceneCamera").GetComponent<Camera>();

            // IsCreated prevents binding a render texture that has not been allocated yet. Once
            // the texture is bound, the null check above stops further lookups.
            if ( (cam.targetTexture != null) && (cam.targetTexture.IsCreated() == true) )
            {
                HQRawImage.texture = cam.targetTexture; // Set the renderer texture to the camera render texture
            }
        }
    }

    /// <summary>
    /// A missing inspector reference only logs and returns, so the rest of Start still runs. The
    /// sibling Update methods below behave the same way.
    /// </summary>
    public void UpdateProgressPanel(int currentLevel)
    {
        if (Current_Progress_Panel == null)
        {
            Debug.Log("'Current_Progress_Panel' is unassigned");
            return;
        }

        Current_Progress_Panel.UpdatePanel(currentLevel);
    }

    /// <summary>
    /// Maps levels 1, 2 and 3 to Low, Medium and High, and any other level to None. Money is 10000
    /// × (level + 1), so level 2 gives 30000 and level 0 gives 10000.
    /// </summary>
    public UpgradeHQ_Bonus_Info SetupBonusInfo(int currentLevel)
    {
        string enthusiams;

        switch (currentLevel)
        {
            case 1:
                enthusiams = "Low";
                break;

            case 2:
                enthusiams = "Medium";
                break;

            case 3:
                enthusiams = "High";
                break;

            default:
                enthusiams = "None";
                break;
        }

        UpgradeHQ_Bonus_Info bonusInfo = new UpgradeHQ_Bonus_Info
        {
            Money = new LabelValuePair<int> { Label = "Money", Value = 10000 * (currentLevel + 1) },
            Enthusiasm = new LabelValuePair<string> { Label = "Enthusiasm", Value = enthusiams }
        };
        return bonusInfo;
    }


    /// <summary>
    /// Stamina is fixed at 4. Money is the world's cost for the next level, or 100 when there is no
    /// world, and is then scaled by 1000. For example, a world cost of 25 becomes 25000, and the
    /// fallback becomes 100000.
    /// </summary>
    public Cost_Info SetupCostPanelInfo()
    {
        Cost_Info costInfo = new Cost_Info();
        costInfo.Stamina.Value = 4;


        if (World.g_World == null)
        {
            costInfo.Money.Value = 100;
        }
        else
        {
            // The cast drops any fraction before the scaling, so a cost of 2.9 becomes 2000, not
            // 2900.
            costInfo.Money.Value = (int)World.g_World.GetHQUpgradeCost(CurrentLevel + 1);
        }

         costInfo.Money.Value *= 1000;
        return costInfo;
    }

    public void UpdateCostPanelInfo(Cost_Info cost_Info)
    {
        if (StaminaMoneyCost_Panel == null)
        {
            Debug.Log("'Cost Panel' is unassigned");
            return;
        }

        StaminaMoneyCost_Panel.UpdatePanel(cost_Info);
    }

   /// <summary>
   /// Uses the type directly as the index into DataManager.HQData. The split is on the literal two
   /// characters backslash and n, not on a newline. For example, text written as A\nB gives two
   /// labels, and a trailing delimiter leaves an empty final label because StringSplitOptions.None
   /// keeps empty entries.
   /// </summary>
   public UpgradeHQ_Effects_Panel_Info SetupEffectsInfo(int currentType)
   {
        // Use the 'ItemTypeHeadquarters' as the index for the headquarter data.
        var data = DataManager.HQData[currentType];

        UpgradeHQ_Effects_Panel_Info effectsInfo = new UpgradeHQ_Effects_Panel_Info
        {
            // Split the string found in the xml into an array with the given delimiter
            Labels = data.strBonusText.Split(new[]{ "\\n" }, System.StringSplitOptions.None)
        };

        return effectsInfo;
   }

    public void UpdateEffectsPanel(UpgradeHQ_Effects_Panel_Info info)
    {
        if (Effects_Panel == null)
        {
            Debug.Log("'Current_Progress_Panel' is unassigned");
            return;
        }

        Effects_Panel.UpdatePanel(info);
    }

    public void UpdateUpgradedEffectsPanel(UpgradeHQ_Effects_Panel_Info info)
    {
        if (Upgraded_Effects_Panel == null)
        {
            Debug.Log("'Current_Progress_Panel' is unassigned");
            return;
        }

        Upgraded_Effects_Panel.UpdatePanel(info);
    }

    /// <summary>
    /// The label is the long name of the state cached in Start.
    /// </summary>
    public UpgradeHQ_State_Panel_Info SetupStateInfo()
    {
        UpgradeHQ_State_Panel_Info stateInfo = new UpgradeHQ_State_Panel_Info
        {
            Label = CMap.g_CMap.GetState(CurrentStateNum).GetLongName()
        };

        return stateInfo;
    }

    public void UpdateStatePanel(UpgradeHQ_State_Panel_Info info)
    {
        if (State_Panel == null)
        {
            Debug.Log("'Current_Progress_Panel' is unassigned");
            return;
        }

        State_Panel.UpdatePanel(info);
    }

    /// <summary>
    /// Returns placeholderSprite whatever the state or level.
    /// </summary>
    public Sprite SetupHeadQuarterImage()
    {
        return placeholderSprite;
    }

     // The Screen's Buttons ****
    public void OnClickButton_UpgradeHQ()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Ok);

        CPlayerInfo player = World.g_World.GetCurrentPlayer();
        // The state is read again from the candidate piece instead of from CurrentStateNum, so the
        // request uses where the piece is at the moment of the click.
        int iStateID = CPMGamePieceManager.g_GameObjectManager.GetPieceByUID(player.GetCandidatePieceUID()).m_iStateID;

        // Requests CurrentType + 1, the same type whose effects fill the upgraded panel.
        Game.g_game.RequestHQUpgrade(World.g_World.GetCurrentPlayerID(), iStateID, CurrentType + 1);

        // Issue off! Delete outselfs after this point!
        Hide();
    }

    public void OnClickButton_DisplayState()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Click);

        // The selected state is set before the details popup is unhidden. This popup itself stays
        // open.
        MainGameWnd.g_selectedState = CMap.g_CMap.GetState(CurrentStateNum);
        PopupManager.UnhidePopup_StateDetailsPopup();
    }


    public void OnClickButton_Cancel()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Back);

        Hide();
    }

    /// <summary>
    /// Turns the camera off and clears the texture before Destroy. The flag is cleared here, and
    /// OnDisable clears it again when the object is destroyed.
    /// </summary>
    private void Hide()
    {
        // Turn off the 3D HQ Camera
        MainGameWnd.g_MainGameWnd.m_SecondaryCam_3DScene.gameObject.SetActive(false);
        HQRawImage.texture = null;
        CloseUpHQObject.Hide();

        Destroy(this.gameObject);

        g_bIsVisible = false;
    }

    /// <summary>
    /// Keeps the static flag in step with the object's active state, including deactivation that
    /// does not go through Hide.
    /// </summary>
    private void OnDisable()
    {
        g_bIsVisible = false;
    }

    private void OnEnable()
    {
        g_bIsVisible = true;
    }
}
