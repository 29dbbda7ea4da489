/*
 * Drives the popup in which the current player creates an ad in the state they are in. Start works
 * out the stamina and money cost and shows it on the cost panel. It also fills the issue list,
 * disables the create button when the local player cannot pay, and labels the header and the state
 * button with the state name. Creating an ad packs the chosen issue, target player and support
 * flag into a GAMEMSG_ADDATA for Game.g_game.RequestNewAd, then closes the popup. A static flag
 * shared by all instances tracks visibility for IsVisible.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateAdPopup : MonoBehaviour
{
    public Text m_ScreenHeader;

    public Button m_CreateAdBtn;
    public Button m_StateDetailsBtn;

    public SelectAnIssueSubWnd m_SelectIssueSubWnd;
    public Cost_Panel StaminaMoneyCost_Panel = null;

    // A global that knows if this popup is visible or not
    static bool g_bIsVisible = false;

    private void Start()
    {
        g_bIsVisible = true;

        var cost_Info = SetupCostPanelInfo();
        UpdateCostPanelInfo(cost_Info);

        m_SelectIssueSubWnd.FillIssues();


        // Checks the same cost_Info that was just displayed, so the button state and the shown
        // price always agree.
        if (m_CreateAdBtn != null && !cost_Info.CanLocalPlayerAffordThis(true))
        {
            m_CreateAdBtn.interactable = false;
        }

        var State = World.g_World.GetStatePlayerIsIn(World.g_World.GetCurrentPlayerID());
        if (m_ScreenHeader != null)
        {
            m_ScreenHeader.text = "Create Ad in " + State.GetName();
        }

        Text[] buttonText = m_StateDetailsBtn.gameObject.GetComponentsInChildren<Text>();
        foreach (Text t in buttonText)
        {
            t.text = State.GetName();
        }
    }

    /// <summary>
    /// Stamina is fixed at 4. Money and recurring cost are the CAd values scaled by 1000, so an
    /// initial cost of 3 becomes 3000. Without a world, as in the editor, money is 100 and
    /// recurring keeps its default.
    /// </summary>
    public Cost_Info SetupCostPanelInfo()
    {
        var cost_Info = new Cost_Info();

        cost_Info.Stamina.Value = 4;

        if (World.g_World == null) //< For checking inside Editor
        {
            cost_Info.Money.Value = 100;
        }
        else
        {
            int iPlayer = World.g_World.GetCurrentPlayer().GetID();
            int iStateID = World.g_World.GetStatePlayerIsIn(iPlayer).GetStateID();

            cost_Info.Money.Value = CAd.CalcInitialCost(iStateID, iPlayer) * 1000;
            cost_Info.Recurring.Value = CAd.CalcMonthlyCost(iStateID, iPlayer) * 1000;
        }

        return cost_Info;
    }

    public void UpdateCostPanelInfo(Cost_Info cost_Info)
    {
        if (StaminaMoneyCost_Panel == null)
        {
            Debug.Log("\'Cost Panel\' is unassigned");
            return;
        }
        StaminaMoneyCost_Panel.UpdatePanel(cost_Info);
    }

    /// <summary>
    /// Destroy takes effect only at the end of the frame, so the flag is still cleared here;
    /// OnDisable clears it again when the object actually goes away.
    /// </summary>
    void ClosePopup()
    {
        Destroy(gameObject);
        g_bIsVisible = false;
    }

    public void onClickButton_StateDetails()
    {
        m_SelectIssueSubWnd.HideIssueList();
        PopupManager.UnhidePopup_StateDetailsPopup();
    }

    public void onClickButton_Back()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Back);
        ClosePopup();
    }

    public void onClickButton_CreateAd()
    {
        var pSelectedIssue = m_SelectIssueSubWnd.GetSelectedIssue();
        var pState = World.g_World.GetStatePlayerIsIn(World.g_World.GetCurrentPlayerID());
        int iPlayer = m_SelectIssueSubWnd.GetTargetPlayer();
        bool isSupporting = m_SelectIssueSubWnd.IsSupportingMessage();

        GAMEMSG_ADDATA gameMessage = new GAMEMSG_ADDATA();
        gameMessage.AdData = new AdSetupData();
        gameMessage.AdData.iPlayerWhoCreated = World.g_World.GetCurrentPlayerID();
        gameMessage.AdData.iPlayerTargeted = iPlayer;
        gameMessage.AdData.bInSupportOfIssue = isSupporting;
        gameMessage.AdData.stateID = pState.GetStateID();
        gameMessage.AdData.strIssueTag = pSelectedIssue.GetTag();
        // The bonus uses the targeted player's party, not the creator's, together with the
        // selected issue and the current state.
        gameMessage.AdData.ideologyEnthusiasmBonus = World.g_World.GetIdeologyAdEnthusiasmBonus(pSelectedIssue.GetTag(),
                                                                                                 pState.GetStateID(),
                                                                                                 World.g_World.GetPlayer(iPlayer).GetPoliticalParty());
        // A fresh GUID string identifies each ad request.
        gameMessage.ulAdID = System.Guid.NewGuid().ToString();

        Game.g_game.RequestNewAd(gameMessage);

        SoundSystem.PlaySound(SoundFxType.Button_Ok);
        ClosePopup();
    }

    public static bool IsVisible() { return g_bIsVisible; }

    //-------------------------------------------------------------
    // PRIVATE:
    //-------------------------------------------------------------
    private void OnDisable()
    {
        // Even though ClosePopup() take care of this, this catches other cases.
        g_bIsVisible = false;
    }
    private void OnEnable()
    {
        g_bIsVisible = true;
    }
}
