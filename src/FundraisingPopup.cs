/*
 * Fundraiser window for the state the current player is in. Start registers the instance in a
 * static field, fills the stats and shows a stamina cost of 3. The Raise Funds button, enabled
 * only if the player has that stamina, sends the request and hides the choices. The result returns
 * through the static FillWithFundraisingData, which shows the amount raised, refreshes the stats
 * and reveals Done. A static flag tracks visibility across Start, enable, disable and Cancel.
 */
using UnityEngine;
using UnityEngine.UI;

public class FundraisingPopup : MonoBehaviour
{
    public Cost_Panel Stamina_Cost_Panel;
    public GameObject m_StaminaCostLine;
    public Text m_ScreenTitleText;

    public Text m_MiscStatsText;

    public Text m_FundsRaisedTitle;
    public Text m_FundsRaisedText;
    public Text m_FundsRaisedText_Shadow;

    public Text m_YourFundsValue;
    public Text m_FundraisingValue;
    public Text m_StateInfoValue;

    public Button m_CancelBtn;
    public Button m_RaiseFundsBtn;
    public Button m_DoneBtn;

    public RawImage m_SceneImage;

    public CPlayerInfo m_player;
    public CState m_state;

    private static FundraisingPopup g_FundraisingPopup;
    private static bool g_bIsVisible = false;

    void Start()
    {
        g_FundraisingPopup = this;
        g_bIsVisible = true;

        m_player = World.g_World.GetCurrentPlayer();
        m_state = World.g_World.GetStatePlayerIsIn(m_player.GetID());

        m_ScreenTitleText.text = m_state.GetLongName() + " Fundraiser";

        m_FundsRaisedTitle.gameObject.SetActive(false);

        m_FundsRaisedText.text = "";
        m_FundsRaisedText_Shadow.text = "";

        g_FundraisingPopup.m_MiscStatsText.text = "";
        FillMiscStats();

        m_DoneBtn.gameObject.SetActive(false);
        // The stamina check uses 3, the same cost SetupCostPanelInfo puts on the panel.
        m_RaiseFundsBtn.interactable = m_player.HasEnoughStamina(3, int.MaxValue);

        Cost_Info cost_Info = SetupCostPanelInfo();
        UpdateCostPanelInfo(cost_Info);

        if (m_SceneImage != null)
        {
            m_SceneImage.texture = MainGameWnd.g_MainGameWnd.m_fundraisingCamera.targetTexture;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void FillMiscStats()
    {
        CCandidateInfo targetCand = m_player.GetCandidate();

        // Money values are multiplied by 1000 before formatting, so a stored 25 is passed to the
        // formatter as 25000.
        m_YourFundsValue.text = Helpers.FormatMoneyToString(m_player.GetMoney() * 1000, false);

        m_FundraisingValue.text = "";
        // Two lines: the candidate's fundraising ability, then how many times this player has
        // fundraised in this state.
        m_FundraisingValue.text += targetCand.m_fundraisingAbility;
        m_FundraisingValue.text += "\r\n";
        m_FundraisingValue.text += m_player.GetNumTimesFundraisedInState(m_state.GetStateID());

        m_StateInfoValue.text = "";
        // The cast truncates enthusiasm, so 47.9 shows as 47%; the state's wealth, scaled by 1000,
        // follows on the next line.
        m_StateInfoValue.text += (int)m_player.GetEnthusiasmInState(m_state.GetStateID());
        m_StateInfoValue.text += "%\r\n";
        m_StateInfoValue.text += Helpers.FormatMoneyToString(g_FundraisingPopup.m_state.GetWealth() * 1000, true);
        m_StateInfoValue.text += "\r\n";
    }

    public Cost_Info SetupCostPanelInfo()
    {
        Cost_Info cost_Info = new Cost_Info();

        cost_Info.Stamina.Value = 3;
        cost_Info.Money.Value = 0;

        return cost_Info;
    }

    public void UpdateCostPanelInfo(Cost_Info cost_Info)
    {
        if (Stamina_Cost_Panel == null)
        {
            Debug.Log("'Cost Panel' is unassigned");
            return;
        }
        Stamina_Cost_Panel.UpdatePanel(cost_Info);
    }

    /// <summary>
    /// Raise Funds and Cancel are hidden right after the request, so it cannot be sent twice or
    /// cancelled partway. Done stays hidden until FillWithFundraisingData runs.
    /// </summary>
    public void onClickButton_RaiseFunds()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Ok);
        MainGameWnd.g_MainGameWnd.m_fundraisingVFX.SetActive(true);
        Game.g_game.RequestFundRaiser(World.g_World.GetCurrentPlayerID());
        g_FundraisingPopup.m_RaiseFundsBtn.gameObject.SetActive(false);
        g_FundraisingPopup.m_CancelBtn.gameObject.SetActive(false);
        m_StaminaCostLine.SetActive(false);
        Stamina_Cost_Panel.gameObject.SetActive(false);
    }

    public void onClickButton_Cancel()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Back);

        MainGameWnd.HideFundraisingStage();

        // Destroy takes effect at the end of the frame, so the flag is still cleared on the next
        // line; OnDisable clears it as well.
        Destroy(this.gameObject);
        g_bIsVisible = false;
    }

    public static bool IsVisible()
    {
        return g_bIsVisible;
    }

    /// <summary>
    /// Acts on the instance registered in Start, so the popup must have started. The amount raised
    /// is scaled by 1000 and written the same way to the text and its shadow.
    /// </summary>
    public static void FillWithFundraisingData(GAMEMSG_FUNDRAISEDATA dataIn)
    {
        g_FundraisingPopup.m_FundsRaisedTitle.gameObject.SetActive(true);

        g_FundraisingPopup.m_FundsRaisedText.text = Helpers.FormatMoneyToString(dataIn.lNewFunds * 1000, false);
        g_FundraisingPopup.m_FundsRaisedText_Shadow.text = Helpers.FormatMoneyToString(dataIn.lNewFunds * 1000, false);

        g_FundraisingPopup.FillMiscStats();

        g_FundraisingPopup.m_DoneBtn.gameObject.SetActive(true);
        g_FundraisingPopup.m_RaiseFundsBtn.gameObject.SetActive(false);
        g_FundraisingPopup.m_CancelBtn.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        g_bIsVisible = false;
    }

    /// <summary>
    /// OnEnable runs before Start, so the flag is set as soon as the popup becomes active.
    /// </summary>
    private void OnEnable()
    {
        g_bIsVisible = true;
    }
};
