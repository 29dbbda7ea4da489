/*
 * Lets the player pick a headquarters type, shows that type's three levels and its cost, and sends
 * a build request. Start fills the choose panel once and shows levels and cost for
 * ELECTION_HQ_SMALL. OnClickButton_ChooseHQ maps a clicked index to an HQ type, stores it in
 * iHQTypeToBuild, and refreshes the level and cost panels. Each Setup method builds a data object,
 * and the matching Update method passes it to its panel, or logs and returns when that panel is
 * unassigned. Build and Cancel both destroy the popup and clear a static flag that IsVisible
 * reports, and OnEnable and OnDisable keep that flag in step.
 */
using System;
using Com. titan.battle;
using UnityEngine;
using UnityEngine.UI;

public class BuildHQPopup : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares it. Start and OnEnable set it true; OnDisable and both
    /// button handlers set it false.
    /// </summary>
    private static bool g_bIsVisible;
    /// <summary>
    /// Holds the chosen enum value cast to int and is sent with the build request. The initial 1 is
    /// sent unchanged if Build is pressed before any choice is clicked.
    /// </summary>
    private int iHQTypeToBuild = 1;
    
    public Button m_BuildBtn;
    public BuildHQ_ChooseHQ_Panel m_BuildHQ_ChooseUpgrade_Panel;
    public BuildHQ_Level_Panel m_BuildHQ_Level_Panel;
    public Cost_Panel m_BuildHQ_Cost_Panel;
    public Sprite placeHolderChooseHQ;
    public Sprite placeHolderLevelIcon;
    
    private void Start()
    {
        g_bIsVisible = true;
        
        // Initialize the ChooseHQ panel
        BuildHQ_ChooseHQ_Info[] choosePanelInfoOut = SetupChoosePanelInfo();
        UpdateChoosePanel(choosePanelInfoOut);
        
        // Initialize the Level panel based on the first ChooseHQ selection
        BuildHQ_Level_Panel_Info levelPanelInfoOut = SetupLevelPanelInfo(e_Headquarters.ELECTION_HQ_SMALL);
        UpdateLevelPanelInfo(levelPanelInfoOut);
        
        // Initialize the Cost panel based on the first ChooseHQ selection
        Cost_Info costPanelInfoOut = SetupCostPanelInfo(e_Headquarters.ELECTION_HQ_SMALL);
        UpdateCostPanelInfo(costPanelInfoOut);

        // Disable the "Build" button
        if (m_BuildBtn != null && !costPanelInfoOut.CanLocalPlayerAffordThis(true))
            m_BuildBtn.interactable = false;
    }

    public BuildHQ_ChooseHQ_Info[] SetupChoosePanelInfo()
    {
        // The array has one entry, so the loop's placeholder label and icon are replaced right
        // below by the localized label and the loaded sprite.
        BuildHQ_ChooseHQ_Info[] chooseInfo = new BuildHQ_ChooseHQ_Info[1];
        for (int i = 0; i < chooseInfo.Length; i++)
        {
            chooseInfo[i] = new BuildHQ_ChooseHQ_Info
            {
                Label = "HQ Name: " + i,
                IconLarge = this.placeHolderChooseHQ
            };
        }
        chooseInfo[0].Label = Localization.GetString("BuildHeadquartersWnd", "TypeOne");
        chooseInfo[0].IconLarge =
            AssetBundleManager.LoadAsset<Sprite>("HQ_CampaignOffice_L1_Blue", "uiassets");
        
        return chooseInfo;
    }
    
    public void UpdateChoosePanel(BuildHQ_ChooseHQ_Info[] info)
    {
        if (m_BuildHQ_ChooseUpgrade_Panel == null)
        {
            Debug.Log("'Choose Upgrade Panel' is unassigned");
            return;
        }
        
        m_BuildHQ_ChooseUpgrade_Panel.UpdatePanel(info);
    }
    
    public BuildHQ_Level_Panel_Info SetupLevelPanelInfo(e_Headquarters HQType)
    {
        string label;
        string description;

        switch (HQType)
        {
            case e_Headquarters.ELECTION_HQ_SMALL:
                label = Localization.GetString("BuildHeadquartersWnd", "TypeOne");
                description = Localization.GetString("BuildHeadquartersWnd", "HeadquartersDescription");
                break;
            case e_Headquarters.CONSULTING_OFFICE_SMALL:
                label = Localization.GetString("BuildHeadquartersWnd", "TypeTwo");
                description =  Localization.GetString("BuildHeadquartersWnd", "ConsultingOfficeDescription");
                break;
            case e_Headquarters.OUTREACH_CENTER_SMALL:
                label = Localization.GetString("BuildHeadquartersWnd", "TypeThree");
                description = Localization.GetString("BuildHeadquartersWnd", "OutreachCenterDescription");
                break;
            // Any other type uses the TypeZero key for both the label and the description.
            default:
                label = Localization.GetString("BuildHeadquartersWnd", "TypeZero");
                description = Localization.GetString("BuildHeadquartersWnd", "TypeZero");
                break;
        }
        
        BuildHQ_Level_Panel_Info panelInfo = new BuildHQ_Level_Panel_Info();
        // Each type shows three levels, read from HQData at (int)HQType, +1 and +2. The levels
        // must therefore sit consecutively in HQData; for example, a type that casts to 4 reads
        // entries 4, 5 and 6.
        BuildHQ_Level_Item_Info[] levelInfoArray = new BuildHQ_Level_Item_Info[3];
        for (var i = 0; i < levelInfoArray.Length; i++)
        {
            var buildingInfo = DataManager.HQData[(int)HQType + i];
            
            levelInfoArray[i] = new BuildHQ_Level_Item_Info
            {
                Icon = this.placeHolderLevelIcon,
                Label = buildingInfo.strName,
                effects = buildingInfo.strBonusText.Split(new [] { "\\n" }, StringSplitOptions.None)
            };
        }
        panelInfo.Label = label;
        panelInfo.Description = description;
        panelInfo.levelInfoArray = levelInfoArray;

        return panelInfo;
    }
    
    public void UpdateLevelPanelInfo(BuildHQ_Level_Panel_Info info)
    {
        if (m_BuildHQ_Level_Panel == null)
        {
            Debug.Log("'Choose Upgrade Panel' is unassigned");
            return;
        }
        
        m_BuildHQ_Level_Panel.UpdatePanel(info);
    }

    public Cost_Info SetupCostPanelInfo(e_Headquarters HQType)
    {
        var costInfo = new Cost_Info();
        // The stamina cost is fixed at 4 for every type. Money is the first level's iPurchaseCost
        // times 1000, so 25 gives 25000.
        costInfo.Stamina.Value = 4;
        costInfo.Money.Value = DataManager.HQData[(int) HQType].iPurchaseCost * 1000;
        return costInfo;
    }

    public void UpdateCostPanelInfo(Cost_Info cost_Info)
    {
        if (m_BuildHQ_Cost_Panel == null)
        {
            Debug.Log("'Cost Panel' is unassigned");
            return;
        }
        
        m_BuildHQ_Cost_Panel.UpdatePanel(cost_Info);
    }
    
    public void OnClickButton_ChooseHQ(int selectedIndex)
    {
        e_Headquarters currentHQ;
        
        // Indices 0, 1 and 2 map to the three small types. Any other index, including a negative
        // one, selects the outreach center.
        switch (selectedIndex)
        {
            case 0:
                currentHQ = e_Headquarters.ELECTION_HQ_SMALL;
                break;
            case 1:
                currentHQ = e_Headquarters.CONSULTING_OFFICE_SMALL;
                break;
            case 2:
                currentHQ = e_Headquarters.OUTREACH_CENTER_SMALL;
                break;
            default:
                currentHQ = e_Headquarters.OUTREACH_CENTER_SMALL;
                break;
        }
        
        // Remembered so that onClickButton_BuildHQ sends the last choice.
        this.iHQTypeToBuild = (int) currentHQ;
        
        BuildHQ_Level_Panel_Info levelInfoOut = SetupLevelPanelInfo(currentHQ);
        UpdateLevelPanelInfo(levelInfoOut);
        
        Cost_Info costInfoOut = SetupCostPanelInfo(currentHQ);
        UpdateCostPanelInfo(costInfoOut);
    }

    public void onClickButton_BuildHQ()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Ok);
        CPlayerInfo currentPlayer = World.g_World.GetCurrentPlayer();
        // The state sent with the request is the m_iStateID of the current player's candidate
        // piece, looked up by its UID.
        int idcp = CPMGamePieceManager.g_GameObjectManager.GetPieceByUID(currentPlayer.GetCandidatePieceUID()).m_iStateID;
        Game.g_game.RequestHQUpgrade(World.g_World.GetCurrentPlayerID(), idcp, this.iHQTypeToBuild);
        // Unity also calls OnDisable while destroying the object, which clears the flag there too.
        Destroy(base.gameObject);
        g_bIsVisible = false;
    }
    
    public void onClickButton_Cancel()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Back);
        Destroy(base.gameObject);
        g_bIsVisible = false;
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
