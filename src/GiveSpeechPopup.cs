using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class is the GUI management class
/// that handles all the functions/events/response the player can take
/// from the speech popup window.
/// </summary>

public class GiveSpeechPopup : MonoBehaviour
{
	public Cost_Panel			Stamina_Cost_Panel;
	public SelectAnIssueSubWnd	m_SelectIssueSubWnd;
	public Text					m_ScreenHeader;
	public Button				m_GiveSpeechBtn;
	public Button				m_StateDetailsBtn;
	public RawImage				m_renderTargetDisplay; // Where the candidate speech preview appears.

	private static bool			g_bIsVisible = false;

	/// <summary>
	/// Runs after OnEnable has already set the flag, so setting it here repeats that and keeps the
	/// popup marked visible until it is closed or disabled.
	/// </summary>
	void Start()
	{
		g_bIsVisible = true;

		// Stamina is 5 and money is 0, so only the stamina side of the panel carries a real cost.
		Cost_Info cost_Info = SetupCostPanelInfo();
		UpdateCostPanelInfo(cost_Info);

		// Fill in the issue list.
		m_SelectIssueSubWnd.FillIssues();

		// Disable the button if player cannot afford this.
		if(m_GiveSpeechBtn != null)
		{
			// The button starts enabled and is only switched off here. Nothing re-enables it
			// later, so the player must be able to afford the speech when the popup opens.
			if(!cost_Info.CanLocalPlayerAffordThis(true))
			{
				m_GiveSpeechBtn.interactable = false;
			}
		}

		CState state = World.g_World.GetStatePlayerIsIn(World.g_World.GetCurrentPlayerID());

		if(m_ScreenHeader != null)
		{
			m_ScreenHeader.text = "Give Speech in " + state.GetName();
		}

		// Show the state name on the state details button.
		Text[] theTexts = m_StateDetailsBtn.gameObject.GetComponentsInChildren<Text>();
		foreach(Text t in theTexts)
		{
			t.text = state.GetName();
		}

		// The stage preview is optional. Without a stage, the candidate model and the render
		// texture are simply not set up.
		if(GiveSpeechStageController.g_giveSpeechStage != null && World.g_World != null)
		{
			CPlayerInfo candidatePlayer = World.g_World.GetCurrentPlayer();
			if(candidatePlayer != null)
			{
				CCandidateInfo candidateInfo = candidatePlayer.GetCandidate();
				if(candidateInfo != null)
				{
					// The stage is keyed by the candidate's internal name, not by the player ID.
					GiveSpeechStageController.g_giveSpeechStage.SetCandidate(candidateInfo.m_internalName);
				}
			}

			if(m_renderTargetDisplay != null)
			{
				// The popup shows whatever the stage camera renders into this texture, so the
				// preview stays live while the popup is open.
				m_renderTargetDisplay.texture = GiveSpeechStageController.g_giveSpeechStage.GetRenderTexture();
			}			
		}
	}

	void Update()
	{
	}

	/// <summary>
	/// This builds a new Cost_Info on every call, so Start and any other caller each get their own
	/// copy.
	/// </summary>
	public Cost_Info SetupCostPanelInfo()
	{
		Cost_Info CPI = new Cost_Info();
		CPI.Stamina.Value = 5;
		CPI.Money.Value = 0;
		return CPI;
	}

	public void UpdateCostPanelInfo(Cost_Info cost_Info)
	{
		if(Stamina_Cost_Panel == null)
		{
			Debug.Log("'Cost Panel' is unassigned");
			return;
		}

		Stamina_Cost_Panel.UpdatePanel(cost_Info);
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so OnDisable will clear the flag again
	/// afterwards. Clearing it here makes IsVisible false for the rest of this frame too.
	/// </summary>
	void ClosePopup()
	{
		MainGameWnd.HideSpeechStage();
		Destroy(gameObject);
		g_bIsVisible = false;
	}

	public void onClickButton_StateDetails()
	{
		// The issue list is hidden before the state details popup is shown, so the two do not
		// overlap.
		m_SelectIssueSubWnd.HideIssueList();
		PopupManager.UnhidePopup_StateDetailsPopup();
	}

	/// <summary>
	/// When the user clicks on the 'CANCEL' button.
	/// </summary>
	public void onClickButton_Back()
	{
		SoundSystem.PlaySound(SoundFxType.Button_Back);

		ClosePopup();
	}

	public void onClickButton_GiveSpeech()
	{
		SoundSystem.PlaySound(SoundFxType.Button_Ok);

		CIssue issue = m_SelectIssueSubWnd.GetSelectedIssue();
		int iTarget = m_SelectIssueSubWnd.GetTargetPlayer();
		bool bIsSupportingMessage = m_SelectIssueSubWnd.IsSupportingMessage();
		// The request goes out before the popup closes, so the sub-window's selection is still
		// readable here.
		Game.g_game.RequestSpeech(World.g_World.GetCurrentPlayerID(), iTarget ,bIsSupportingMessage, issue.GetTag(), false);
		ClosePopup();
	}

	/// <summary>
	/// Returns whether or not the speech popup is visible.
	/// </summary>
	/// <returns>bool</returns>
	public static bool IsVisible()
	{
		// The flag is static and shared by every instance, so it reflects the most recent popup to
		// be enabled, disabled or closed.
		return g_bIsVisible;
	}

	void OnDisable()
	{
		g_bIsVisible = false;
	}

	void OnEnable()
	{
		g_bIsVisible = true;
	}
}
