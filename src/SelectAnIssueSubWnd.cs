/*
 * Backs a panel where the player picks an issue and one of four stances (support or oppose, for
 * themselves or their opponent) for a speech or an ad. FillIssues loads the important issues of
 * the state the player is in and resets the selection and toggles. It must run before
 * GetSelectedIssue or the rollover handlers, which read m_Issues directly. Listbox selection and
 * any toggle change lead to UpdateEffectThumbsDisplay, which turns the toggles into a stance code
 * from 0 to 3 and refreshes the effect thumbnails, the speech stage text, the enthusiasm preview
 * and the ad description.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectAnIssueSubWnd : MonoBehaviour
{
    public ListboxManager m_IssuesListbox;
    public Text m_SelectedIssueLabel;
    /// <summary>
    /// Index into m_Issues that matches the listbox entry index; FillIssues resets it to 0.
    /// </summary>
    int currentlySelectedIndex = 0;

    // recent reactions frame.
    public Toggle m_ISupportToggle;
    public Toggle m_IOpposeToggle;
    public Toggle m_TheySupportToggle;
    public Toggle m_TheyOpposeToggle;

    // description frame.
    public Text m_IssueDescription;
    public Text m_IssueDescriptionTitle;
    public GameObject m_goDescriptionBG;

    // Your effects frame.
    public Text m_EffectText1;
    public Text m_EffectText2;
    public Text m_EffectText3;
    public CampaigningEffectsThumbsEntry m_EffectsEntry_D;
    public CampaigningEffectsThumbsEntry m_EffectsEntry_I;
    public CampaigningEffectsThumbsEntry m_EffectsEntry_R;

    public Image m_EnthusiasmPortrait;
    public Text m_EnthusiasmChangeText;

    public Image m_AdImage_Red;
    public Image m_AdImage_Blue;
    public Image m_ApprovalPortrait;
    public Text m_AdEffectParagraph;

    CIssueList m_Issues;

    /// <summary>
    /// When true, UpdateEffectThumbsDisplay also sends the topic, target name and tone to the
    /// speech stage, if one exists.
    /// </summary>
    public bool m_isGiveSpeech;

    void Awake()
    {
        m_IssuesListbox.OnEntrySelected += onEntrySelected;
        // The new value is ignored, and any change on any of the four toggles triggers a refresh.
        m_ISupportToggle.onValueChanged.AddListener(a => onToggleChanged());
        m_IOpposeToggle.onValueChanged.AddListener(a => onToggleChanged());
        m_TheySupportToggle.onValueChanged.AddListener(a => onToggleChanged());
        m_TheyOpposeToggle.onValueChanged.AddListener(a => onToggleChanged());
    }

    public void FillIssues()
    {
        var currentPlayer = World.g_World.GetCurrentPlayer();
        var state = World.g_World.GetStatePlayerIsIn(currentPlayer.GetID());

        if (m_AdImage_Blue != null)
        {
            // Party 0 shows the blue ad image and party 1 the red; any other value hides both.
            m_AdImage_Blue.gameObject.SetActive(currentPlayer.GetPoliticalParty() == 0);
        }

        if (m_AdImage_Red != null)
        {
            m_AdImage_Red.gameObject.SetActive(currentPlayer.GetPoliticalParty() == 1);
        }

        m_Issues = new CIssueList();
        // Lists five issues by default, or fifteen once the player has an HQ of level 1 or higher
        // in their current state.
        var numIssues = 5;
        if (currentPlayer.GetHQLevelInState(state.GetStateID()) >= 1)
        {
            numIssues = 15;
        }
        state.GetImportantIssues(PartyCategories.NUM_PARTY_CATEGORIES, ref m_Issues, numIssues);

        m_IssuesListbox.ClearList();
        currentlySelectedIndex = 0;
        for (int i = 0; i < m_Issues.GetNumIssues(); ++i)
        {
            CIssue issue = m_Issues.GetIssue(i);

            m_IssuesListbox.AppendEntry(issue.m_DisplayName, FillEntryCallback);
        }

        m_IssuesListbox.SelectEntry(0, false);
        m_ISupportToggle.isOn = true;
        m_IOpposeToggle.isOn = false;
        m_TheySupportToggle.isOn = false;
        m_TheyOpposeToggle.isOn = false;

        UpdateEffectThumbsDisplay();

        m_SelectedIssueLabel.text = GetSelectedIssue().m_DisplayName;
        m_IssueDescription.text = GetSelectedIssue().m_strDescription;
        if (m_IssueDescriptionTitle != null)
        {
            m_IssueDescriptionTitle.text = GetSelectedIssue().m_DisplayName;
        }
    }

    public CIssue GetSelectedIssue()
    {
        return m_Issues.GetIssue(currentlySelectedIndex);
    }

    public int GetTargetPlayer()
    {
        int targetPlayer;

        // Either "I" toggle targets the current player; otherwise the target is the local
        // opponent, including when no toggle is on.
        if (m_ISupportToggle.isOn == true || m_IOpposeToggle.isOn == true)
        {
            targetPlayer = World.g_World.GetCurrentPlayerID();
        }
        else
        {
            targetPlayer = World.g_World.GetLocalOpponentID();
        }

        return targetPlayer;
    }

    public bool IsSupportingMessage()
    {
        // Defaults to support, so with neither oppose toggle on, the message counts as supporting.
        bool bSupport = true;

        if (m_IOpposeToggle.isOn || m_TheyOpposeToggle.isOn)
        {
            bSupport = false;
        }

        return bSupport;
    }

    public int CalcStance()
    {
        // The checks run in a fixed order, so if several toggles are on, IOppose (1) beats
        // TheyOppose (3), which beats TheySupport (2). ISupport is never read: 0 results whenever
        // none of the other three is on.
        int stance = 0;

        if (m_IOpposeToggle.isOn)
        {
            stance = 1;
        }
        else if (m_TheyOpposeToggle.isOn)
        {
            stance = 3;
        }
        else if (m_TheySupportToggle.isOn)
        {
            stance = 2;
        }

        return stance;
    }

    public void HideIssueList()
    {
    }

    public void ToggleIssueList()
    {
        // Uses activeInHierarchy, so a listbox hidden only by an inactive parent is set active
        // rather than off.
        m_IssuesListbox.gameObject.SetActive(!m_IssuesListbox.gameObject.activeInHierarchy);
    }

    private void UpdateEffectThumbsDisplay()
    {
        // Covers toggle or selection events that arrive before FillIssues has built the list.
        if (m_Issues == null)
            return;

        int iDialoguePipState = CalcStance();

        CIssue issue = m_Issues.GetIssue(currentlySelectedIndex);
        if (issue != null)
        {
            // All three effect entries receive the same issue tag, current player and stance.
            m_EffectsEntry_D.FillFromData(issue.GetTag(), World.g_World.GetCurrentPlayerID(), iDialoguePipState, m_isGiveSpeech);
            m_EffectsEntry_I.FillFromData(issue.GetTag(), World.g_World.GetCurrentPlayerID(), iDialoguePipState, m_isGiveSpeech);
            m_EffectsEntry_R.FillFromData(issue.GetTag(), World.g_World.GetCurrentPlayerID(), iDialoguePipState, m_isGiveSpeech);

            if (m_isGiveSpeech == true && GiveSpeechStageController.g_giveSpeechStage != null)
            {
                GiveSpeechStageController.g_giveSpeechStage.SetTopic(issue.m_DisplayName + "!");
            }
        }

        CPlayerInfo playerInfo = null;
        string strSpeechTone = "";
        // Stances 0 and 1 describe the current player and 2 and 3 the opponent; 0 and 2 use
        // "Favors" and 1 and 3 use "Opposes". Any other value leaves playerInfo null and the tone
        // empty, which skips the updates that depend on them.
        switch (iDialoguePipState)
        {
            case 0:
                playerInfo = World.g_World.GetCurrentPlayer();
                strSpeechTone = "Favors";
                break;
            case 1:
                playerInfo = World.g_World.GetCurrentPlayer();
                strSpeechTone = "Opposes";
                break;
            case 2:
                playerInfo = World.g_World.GetCurrentOpponent();
                strSpeechTone = "Favors";
                break;
            case 3:
                playerInfo = World.g_World.GetCurrentOpponent();
                strSpeechTone = "Opposes";
                break;
        }

        if (playerInfo != null)
        {
            CCandidateInfo cand = playerInfo.GetCandidate();
            if (cand != null)
            {
                if (m_isGiveSpeech == true && GiveSpeechStageController.g_giveSpeechStage != null)
                {
                    GiveSpeechStageController.g_giveSpeechStage.SetTargetText(cand.CalcFullname());
                }
                if (m_ApprovalPortrait != null)
                {
                    m_ApprovalPortrait.sprite = cand.GetPortraitSprite();
                }
            }
        }

        if (m_isGiveSpeech == true && GiveSpeechStageController.g_giveSpeechStage != null && string.IsNullOrEmpty(strSpeechTone) == false)
        {
            GiveSpeechStageController.g_giveSpeechStage.SetSubtext(strSpeechTone);
        }

        if (m_EnthusiasmPortrait != null && m_EnthusiasmChangeText != null)
        {
            CPlayerInfo player = World.g_World.GetCurrentPlayer();
            m_EnthusiasmPortrait.sprite = player.GetCandidate().GetPortraitSprite();
            CState state = World.g_World.GetStatePlayerIsIn(player.GetID());

            // If we are supporting ourselves, or we oppose the other side, it's a favorable speech.
            if (Helpers.IsFavorableSpeech(iDialoguePipState))
            {
                m_EnthusiasmChangeText.text = "Gives you a LARGE Enthusiasm bonus in " + state.GetLongName();
            }
            else
            {
                m_EnthusiasmChangeText.text = "Gives you a SMALL Enthusiasm bonus in " + state.GetLongName();
            }
        }

        if (m_AdEffectParagraph != null)
        {
            // Stances about the current player show the ad description text, and stances about the
            // opponent show the negative-ad text.
            if (iDialoguePipState == 0 || iDialoguePipState == 1)
            {
                m_AdEffectParagraph.text = Localization.GetString("ADTypeDesc", "Ad_Level_2");
            }
            else
            {
                m_AdEffectParagraph.text = Localization.GetString("ADTypeDesc", "Neg_Ad_Level_2");
            }
        }
    }

    public void onToggleChanged()
    {
        UpdateEffectThumbsDisplay();
    }

    public void onEntrySelected(int index)
    {
        currentlySelectedIndex = index;
        // Matches the refresh in FillIssues, except that the description title is not changed
        // here.
        m_SelectedIssueLabel.text = m_Issues.GetIssue(index).m_DisplayName;
        m_IssueDescription.text = m_Issues.GetIssue(index).m_strDescription;
        UpdateEffectThumbsDisplay();
    }

    public void FillEntryCallback(int index, GameObject entry)
    {
        entry.SetActive(true);
        Text label = entry.GetComponentInChildren<Text>();
        if (label != null)
        {
            // The label text is taken from m_Issues by index rather than from the text passed to
            // AppendEntry.
            label.text = m_Issues.GetIssue(index).m_DisplayName;
        }
    }

    public void onMouseRollover(ButtonRolloverHelper rolloverObj)
    {
        // The rolled-over object must carry a ListboxEntry, whose m_entryIndex selects the issue
        // to describe.
        CIssue issue = m_Issues.GetIssue(rolloverObj.GetComponent<ListboxEntry>().m_entryIndex);

        m_IssueDescriptionTitle.text = issue.GetDisplayName();
        m_IssueDescription.text = issue.GetDescription();
        m_goDescriptionBG.SetActive(true);
    }

    public void onMouseRolloff(ButtonRolloverHelper rolloverObj)
    {
        // Only the background is hidden; the title and description keep the last rolled-over
        // issue's text.
        m_goDescriptionBG.SetActive(false);
    }
}
