/*
 * Runs a timed interview as a chain of stages: intro, question, candidate response, then either
 * another question or the outro, and finally exit. Each stage replaces advanceInterview with a new
 * event that holds only the next stage. Update fires that event when timeToNextAdvance reaches
 * zero, and AdvanceInterview fires it early. SetInterviewData must run before Start, because Start
 * reads the static interview data, and the stage scene's InterviewSetController reads the same
 * data for its host. The XML types hold responses with attribute gates and per-party issue
 * modifiers; HandleResponse turns the modifiers into a slider position and a running quality
 * average for the closing news entry.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

[System.Xml.Serialization.XmlRootAttribute("XMLBody")]
public class QuestionInfoList : List<Question> { }

/// <summary>
/// R_ResponseAttribMin and R_ResponseAttribMax elements repeat directly under the response, while
/// issue modifiers sit inside an R_IssueMods wrapper.
/// </summary>
[System.Serializable]
public class Response
{
    [XmlElementAttribute("R_Summary")]
    public string m_Summary;

    [XmlElementAttribute("R_Tag")]
    public string m_Tag;

    [XmlElementAttribute("R_Display")]
    public string m_Display;
    
    [XmlElementAttribute("R_Counter")]
    public string m_CounterQuestion;

    [XmlArray("R_IssueMods")]
    [XmlArrayItem("R_IssueMod")]
    public List<ResponseIssueModifiers> m_IssueModifiers;
    
    [XmlElementAttribute("R_ResponseAttribMin")]
    public List<ResponseAttributeRequirement> m_RequiredAttriuteMins;
    
    [XmlElementAttribute("R_ResponseAttribMax")]
    public List<ResponseAttributeRequirement> m_RequiredAttriuteMaxs;

    /// <summary>
    /// Takes the first min and first max requirement for the attribute; min defaults to 0 and max
    /// to -1. With min 3 and max 7, 5 passes and 8 fails. With no max, max stays below min, so
    /// every value passes.
    /// </summary>
    public bool HasAttributeInRange(string attribute, float value)
    {
        int iMinValue = 0;
        int iMaxValue = -1;

        foreach(var attribRequirement in m_RequiredAttriuteMins)
        {
            if (attribRequirement.m_id == attribute)
            {
                iMinValue = attribRequirement.m_data;
                break;
            }
        }

        foreach (var attribRequirement in m_RequiredAttriuteMaxs)
        {
            if (attribRequirement.m_id == attribute)
            {
                iMaxValue = attribRequirement.m_data;
                break;
            }
        }

        if(iMaxValue < iMinValue)
        {
            // Invalid Min/Max range
            return true;
        }

        return (value >= iMinValue && value <= iMaxValue);
    }
}

[System.Serializable]
public class ResponseIssueModifiers {
    [XmlAttribute("Issue")]
    public string m_IssueTag;
    [XmlElementAttribute("R_CandidateMod")]
    public List<ResponsePartyModifier> m_CandidateModifiers;
    [XmlElementAttribute("R_StateMod_Imp")]
    public List<ResponsePartyModifier> m_StateImportanceModifiers;
    [XmlElementAttribute("R_StateMod_Pos")]
    public List<ResponsePartyModifier> m_StatePositionModifiers;

    /// <summary>
    /// Turns the numeric party into the PartyID keys used in the XML; any other party maps to
    /// Default.
    /// </summary>
    public string GetStringPartyID(int iPartyID)
    {
        switch ((PartyCategories)iPartyID)
        {
            case PartyCategories.PARTY_LEFT:
                {
                    return "Left";
                }
            case PartyCategories.PARTY_RIGHT:
                {
                    return "Right";
                }
            case PartyCategories.PARTY_INDEPENDENT:
                {
                    return "Indy";
                }
            default:
                {
                    return "Default";
                }
        }
    }

    /// <summary>
    /// Returns the first entry whose PartyID matches, or 0 if none does; the two state lookups
    /// below work the same way on their own lists.
    /// </summary>
    public float GetCandidateModifierForParty(int iPartyID)
    {
        string partyKey = GetStringPartyID(iPartyID);
        foreach (var entry in m_CandidateModifiers)
        {
            if (entry.m_id == partyKey)
            {
                return entry.m_data;
            }
        }
        return 0.0f;
    }
    public float GetStateImportanceModifierForParty(int iPartyID)
    {
        string partyKey = GetStringPartyID(iPartyID);
        foreach (var entry in m_StateImportanceModifiers)
        {
            if (entry.m_id == partyKey)
            {
                return entry.m_data;
            }
        }
        return 0.0f;
    }
    public float GetStatePositionModifierForParty(int iPartyID)
    {
        string partyKey = GetStringPartyID(iPartyID);
        foreach (var entry in m_StatePositionModifiers)
        {
            if (entry.m_id == partyKey)
            {
                return entry.m_data;
            }
        }
        return 0.0f;
    }
}

[Serializable]
[System.Xml.Serialization.XmlRootAttribute("XMLBody")]
public class ResponseInfoList : List<Response> { }

[Serializable]
public class ResponseAttributeRequirement
{
    /// <summary>
    /// Read from XML as &lt;R_ResponseAttribMin
    /// Attrib="Intelligence"&gt;3&lt;/R_ResponseAttribMin&gt;: the attribute gives the id and the
    /// element text gives the integer value.
    /// </summary>
    [XmlAttribute("Attrib")]
    public string m_id;
    [XmlTextAttribute]
    public int m_data;
}

[Serializable]
public class ResponsePartyModifier
{
    [XmlAttribute("PartyID")]
    public string m_id;

    [XmlTextAttribute]
    public int m_data;
}

public class InterviewWnd : MonoBehaviour
{

    /// <summary>
    /// Set true in Start and false in OnExitInterview; static so IsVisible needs no window
    /// reference.
    /// </summary>
    private static bool g_bIsVisible;
    /// <summary>
    /// Set by SetInterviewData, which must run before Start because Start reads the intro and stage
    /// asset from it.
    /// </summary>
    public static InterviewInfo m_Interview;
    private static string m_issueTag;

    public Text m_InterviewerText;
    public Text m_CandidateResponseText;
    public Text m_RespondCounter;
    public Button m_AdvanceInterviewButton;



    public SlidingBar m_SlidingBar;
    public GameObject m_ResponseWindow;
    public GameObject[] m_CandidateOptions;
    public Text[] m_CandidateOptionsText;

    bool m_bSubmitResponseOnCounterEnd = false;

    /// <summary>
    /// The countdown starts at 61 and the display rounds down, so the first frame shows 60.
    /// </summary>
    float m_ResponseCountDownStart = 61f;
    public float m_ResponseCountDownCurrent = 60f;

    int m_ulAttendee;
    int m_ulNumQuestionsAsked;
    string m_strCurrentQuestion;
    List<Response> m_aCurrentResponses;
    int m_ulCurrResponse;

    private PollingData pollInitialData;
    private PollingData pollCurrentData;

    /// <summary>
    /// How many times each question tag has been picked; SelectRandomQuestion prefers tags still at
    /// zero.
    /// </summary>
    Dictionary<string, int> m_questionCounts;

    // Dialog
    public GameObject m_QuestionHeader;
    public GameObject m_AnswerBG;
    public GameObject m_AnswerTail_Left;
    public GameObject m_AnswerTail_Center;
    public GameObject m_AnswerTail_Right;

    /// <summary>
    /// Update clamps this at zero, so once reached the event fires every frame until a handler sets
    /// a new delay or replaces or clears the event.
    /// </summary>
    float timeToNextAdvance;

    /// <summary>
    /// Each stage builds a fresh event instead of adding listeners, so only one next step is ever
    /// pending.
    /// </summary>
    private UnityEvent advanceInterview;

    /// <summary>
    /// Summed and counted by HandleResponse and averaged in OnExitInterview; responses with no
    /// issue modifiers are not counted.
    /// </summary>
    private float m_fTotalResponseQuality;
    private int m_lResponseCount;

    private bool isThisTheFirstQuestion;
    public static bool isInDebugMode;

    private string m_loadedSceneName;
    private GameObject m_mainCam;
    private CameraMovement m_camMove;

    // Use this for initialization
    public void Start()
    {
        m_questionCounts = new Dictionary<string, int>();
        g_bIsVisible = true;

        string strIntro = m_Interview.GetRandomIntro();
        m_InterviewerText.text = strIntro;
        m_QuestionHeader.SetActive(false);
        ToggleDialogTail(false, true, false);
        m_AnswerBG.SetActive(false);

        pollInitialData = World.g_World.GetPointSnapshot(m_ulAttendee);

        m_ResponseWindow.SetActive(false);
        m_SlidingBar.gameObject.SetActive(false);

        // DoIntro, the first stage, fires after 5 seconds.
        this.timeToNextAdvance = 5f;
        this.advanceInterview = new UnityEvent();
        this.advanceInterview.AddListener(DoIntro);
        this.isThisTheFirstQuestion = true;

        // hide the main camera and its attached camera movement component
        m_mainCam = Camera.main.gameObject;
        // Turned off here and turned back on in OnExitInterview.
        m_mainCam.SetActive(false);
        m_camMove = GameObject.FindObjectOfType<CameraMovement>();
        m_camMove?.gameObject.SetActive(false);

        // load the interview scene (additively)
        var stageAsset = m_Interview.m_StageAsset;
        var stageScene = SceneManager.GetSceneByName(stageAsset);
        // The name is kept so OnExitInterview can unload this scene.
        SceneManager.LoadScene(stageAsset, LoadSceneMode.Additive);
        m_loadedSceneName = stageAsset;

        // hide the main game window if it's visible
        MainGameWnd.g_MainGameWnd?.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateCountdown(Time.deltaTime);
        // The flag is cleared first, so auto-submit happens once. The countdown only runs while
        // the response window is open, so after an early submit it stops above zero and no second
        // submit follows.
        if (GetCountdown() <= 0f && m_bSubmitResponseOnCounterEnd)
        {
            m_bSubmitResponseOnCounterEnd = false;
            SubmitResponse();
        }

        timeToNextAdvance -= Time.deltaTime;
        if (timeToNextAdvance <= 0f)
        {
            timeToNextAdvance = 0f;
            advanceInterview?.Invoke();
        }

        if (isInDebugMode)
        {
            // Ctrl+Shift+E jumps straight to the outro and leaves debug mode.
            if (Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.E))
            {
                DoOutro();
                isInDebugMode = false;
            }
        }

    }

    /// <summary>
    /// Does nothing during the response stage, when the event is null.
    /// </summary>
    public void AdvanceInterview()
    {
        advanceInterview?.Invoke();
    }

    public static bool IsVisible()
    {
        return g_bIsVisible;
    }

    public void SetInterviewData(InterviewInfo data, string issueTag)
    {
        // Shares the data with the stage controller and resets question counts for the new
        // interview.
        InterviewSetController.g_interviewInfo = data;
        m_questionCounts = new Dictionary<string, int>();
        m_issueTag = issueTag;
        m_Interview = data;
    }

    public void DoIntro()
    {
        MusicSystem.PlayMusic(MusicTrackType.InterviewIntro, 1.0f);
        InterviewSetController.Pan("intro", 2f);
        timeToNextAdvance = 15f;
        this.advanceInterview = new UnityEvent();
        // The question is picked when the intro ends, not now, so the pick sees the counts at that
        // moment.
        this.advanceInterview.AddListener(() => DoQuestion(SelectRandomQuestion(m_issueTag)));
    }

    public void DoQuestion(Question question)
    {
        // Only the first question starts the ambient track and pans over 0.6 seconds; later
        // questions snap to the question camera.
        if (isThisTheFirstQuestion)
        {
            isThisTheFirstQuestion = false;
            MusicSystem.PlayMusic(MusicTrackType.InterviewAmbient, 1.0f);
            InterviewSetController.Pan("question", 0.6f);
        }
        else
        {
            InterviewSetController.Pan("question", 0f);
        }

        m_SlidingBar.gameObject.SetActive(false);
        m_strCurrentQuestion = question.m_QuestionTag;

        // display the question
        string strQuestion = question.m_Display;
        m_InterviewerText.text = strQuestion;
        m_QuestionHeader.SetActive(true);

        ToggleDialogTail(false, false, true);

        timeToNextAdvance = 5f;
        this.advanceInterview = new UnityEvent();
        this.advanceInterview.AddListener(DoCandidateResponse);
    }

    public void DoCandidateResponse()
    {
        m_ResponseWindow.SetActive(true);

        m_AdvanceInterviewButton.gameObject.SetActive(false);

        m_ResponseCountDownCurrent = m_ResponseCountDownStart;
        m_bSubmitResponseOnCounterEnd = true;

        m_aCurrentResponses = m_Interview.GetResponses( m_strCurrentQuestion );

        List<string> validResponseOptions = new List<string>();
        List<Response> validResponses = new List<Response>();
        CPlayerInfo player = World.g_World.GetPlayer(m_ulAttendee);
        CCandidateInfo candidate = player.GetCandidate();
        // The attending player's intelligence and charisma issue stances are checked against each
        // response's attribute ranges.
        float fIntelligence = player.GetIssueStance( "_INTELLIGENCE" );
        float fCharisma = player.GetIssueStance( "_CHARISMA" );

        // Shown options are filtered, and m_aCurrentResponses keeps only the allowed responses so
        // that the button indices used by OnClickOption and SubmitResponse line up with them.
        foreach( var response in m_aCurrentResponses )
        {
            bool bPassedIntelligence = response.HasAttributeInRange("Intelligence", fIntelligence);
            bool bPassedCharisma = response.HasAttributeInRange("Charisma", fCharisma);
            if(bPassedIntelligence && bPassedCharisma)
            {
                validResponseOptions.Add(response.m_Summary);
                validResponses.Add(response);
            }
        }
        // If no response passes, the full list is kept but no option buttons show, so the
        // preselected first response is what gets submitted.
        if (validResponses.Count > 0)
        {
            m_aCurrentResponses = validResponses;
        }

        UpdateOptions(validResponseOptions.ToArray());
        // The timer is already at zero, so clearing the event stops the interview from advancing
        // until SubmitResponse sets the next stage.
        advanceInterview = null;
        // Preselects the first option so a timeout submits it.
        OnClickOption(0);
        InterviewSetController.Pan("response", 0f);

        ToggleDialogTail(false, false, false);
    }

    public void OnClickOption(int value)
    {
        SoundSystem.PlaySound(SoundFxType.Button_Click);
        m_CandidateResponseText.text = GetInterviewResponse(value);
        m_AnswerBG.SetActive(true);
        m_ulCurrResponse = value;
    }

    public void SubmitResponse()
    {
        // The response is reported to the game, scored for the slider, then applied to the world,
        // and a new poll snapshot is taken after it.
        var response = m_aCurrentResponses[m_ulCurrResponse];
        Game.g_game.SubmitInterviewResponse( response.m_Tag, (int) m_ulAttendee );
        
        m_ResponseWindow.SetActive(false);
        m_AnswerBG.SetActive(false);

        HandleResponse(response, (int)m_ulAttendee);
        World.g_World.ApplyResponse( response, (int) m_ulAttendee );

        pollCurrentData = World.g_World.GetPointSnapshot(m_ulAttendee);

        string strCounter = response.m_CounterQuestion;
        Question pCounter = m_Interview.GetQuestion( strCounter );

        // A counter question does not count toward the limit. Without one, a random question
        // follows while fewer than two have been counted: after the first answer the count is 1,
        // so another question comes; after the second it is 2, so the outro follows. Debug mode
        // lifts the limit.
        ++m_ulNumQuestionsAsked;
        if( pCounter != null )
        {
            --m_ulNumQuestionsAsked;
            // No delay is set here and the timer is still zero from the response stage, so the
            // counter question starts on the next frame.
            this.advanceInterview = new UnityEvent();
            this.advanceInterview.AddListener(() => DoQuestion(pCounter));
        }
        else if( m_ulNumQuestionsAsked < 2 || isInDebugMode == true )
        {
            Question nextQuestion = SelectRandomQuestion( m_issueTag );
            if( nextQuestion == null )
            {
                timeToNextAdvance = 1.5f;
                this.advanceInterview = new UnityEvent();
                this.advanceInterview.AddListener(() => DoOutro());
            }
            else
            {
                timeToNextAdvance = 3f;
                this.advanceInterview = new UnityEvent();
                this.advanceInterview.AddListener(() => DoQuestion(nextQuestion));
            }
        }
        else
        {
            timeToNextAdvance = 3f;
            this.advanceInterview = new UnityEvent();
            this.advanceInterview.AddListener(() => DoOutro());
        }

        m_AdvanceInterviewButton.gameObject.SetActive(true);
    }

    public void HandleResponse( Response response, int iAttendee )
    {
        // The slider is shown and reset even for a null response; an empty modifier list centers
        // it without adding to the running average.
        m_SlidingBar.gameObject.SetActive(true);

        m_SlidingBar.Reset();
        if( response == null )
        {
            return;
        }

        int iPartyID = World.g_World.GetPlayer(iAttendee).GetPoliticalParty();
        List<ResponseIssueModifiers> candidateResponseMods = response.m_IssueModifiers;
        if(candidateResponseMods.Count==0)
        {
            m_SlidingBar.SlideToPercent(0.5f);
            return;
        }

        float fResponseQuality = 0.0f;

        float fTotalModifier = 0.0f;
        int iMods = 0;
        foreach(var issueMods in candidateResponseMods)
        {
            CIssue pIssue = CMap.g_CMap.GetIssue(issueMods.m_IssueTag);
            if(pIssue != null)
            {
                int iPlayerStance = pIssue.GetDefaultStance(iPartyID);
            }
            else
            {
                Debug.LogWarning("WARNING: Issue not found in HandleResponse: " + issueMods.m_IssueTag);
            }

            // Each modifier is offset by +25 before being averaged against 50 per issue. For
            // example, modifiers +25 and -25 give (50 + 0) / 100 = 0.5. The quality is negative
            // when the modifiers average below -25, and an average below -37.5 reaches the angry
            // sound branch below.
            fTotalModifier += (int)issueMods.GetCandidateModifierForParty(iPartyID) + Mathf.Abs(-25);
            ++iMods;
        }

        // iMods is at least 1 here because the list is not empty; a single +25 modifier gives (25
        // + 25) / 50 = 1.0.
        fResponseQuality += fTotalModifier / (50 * iMods);

        // Sum up the responses to determine where to place the slider
        m_fTotalResponseQuality += fResponseQuality;
        ++m_lResponseCount;

        m_SlidingBar.SlideToPercent(fResponseQuality);

        // Quality above 0.25 means the modifiers average above -12.5 and plays the happy sound;
        // averages between -37.5 and -12.5 sound neutral.
        if (fResponseQuality > 0.25f)
        {
            SoundSystem.PlaySound(SoundFxType.AudienceHappy);
        }
        else if (fResponseQuality < -0.25f)
        {
            SoundSystem.PlaySound(SoundFxType.AudienceAngry);
        }
        else
        {
            SoundSystem.PlaySound(SoundFxType.AudienceNeutral);
        }
    }

    public void DoOutro()
    {
        string strOutro = m_Interview.GetRandomOutro();
        m_InterviewerText.text = strOutro;
        m_QuestionHeader.SetActive(false);

        ToggleDialogTail(false, true, false);

        timeToNextAdvance = 15f;
        this.advanceInterview = new UnityEvent();
        this.advanceInterview.AddListener(EndInterview);

        InterviewSetController.Pan("question", 0f);
        // Snapping to the question camera first makes the outro pan and its post-process fade
        // start from the question view.
        InterviewSetController.Pan("outtro", 4f);
    }

    public void EndInterview()
    {
        OnExitInterview();
    }

    public void UpdateOptions(string[] optionsText)
    {
        int iMaxOptions = m_CandidateOptions.Length;
        int iResponseCount = optionsText.Length;
        // Buttons past the number of options are hidden, and options past the number of buttons
        // are never shown.
        for( int ii = 0; ii < iMaxOptions; ++ii )
        {
            if( ii < iResponseCount )
            {
                m_CandidateOptions[ii].SetActive(true);
                m_CandidateOptionsText[ii].text = optionsText[ii];
            }
            else
            {
                m_CandidateOptions[ii].SetActive(false);
            }
        }
    }

    public void UpdateCountdown(float deltaTime)
    {
        if( m_ResponseWindow.activeSelf )
        {
            m_ResponseCountDownCurrent -= deltaTime;
            if( m_ResponseCountDownCurrent < 0 )
            {
                m_ResponseCountDownCurrent = 0;
            }
            // Whole seconds rounded down: 59.7 shows 59.
            m_RespondCounter.text = Mathf.Floor(m_ResponseCountDownCurrent).ToString();
        }
    }

    public float GetCountdown()
    {
        return m_ResponseCountDownCurrent;
    }

    public string GetInterviewResponse(int value)
    {
        return m_aCurrentResponses[value].m_Display;
    }

    public Question SelectRandomQuestion( string strIssueIn )
    {
        strIssueIn.ToUpper();
        List<string> strValidQuestions = m_Interview.FindAvailableQuestions(strIssueIn);
        CPlayerInfo pPlayer = World.g_World.GetPlayer(m_ulAttendee);
        if( strValidQuestions.Count == 0 || pPlayer == null )
        {
            return null;
        }

        // A tag seen for the first time starts at zero; counts persist across calls until Start or
        // SetInterviewData resets them.
        foreach(var item in strValidQuestions)
        {
            if(!m_questionCounts.ContainsKey(item))
            {
                m_questionCounts[item] = 0;
            }
        }

        bool bFound = false;
        int iLimit = 20;
        string strGen = "";
        // Up to 20 random draws look for a tag not yet picked; if all fail, a random tag is taken
        // anyway. In debug mode every draw is index 0, so once that tag has been picked the
        // fallback decides.
        while( !bFound && iLimit-- > 0 )
        {
            int iRand = UnityEngine.Random.Range( 0, strValidQuestions.Count );
            if (isInDebugMode) // don't want to worry about modifying question counts, this isn't too big a deal
            {
                iRand = 0;
            }
            strGen = strValidQuestions[iRand];
            string s2 = strGen;
            if( m_questionCounts[s2] <= 0 )
            {
                bFound = true;
            }
        }

        if( !bFound )
        {
            int iRandFallback = UnityEngine.Random.Range(0, strValidQuestions.Count);
            strGen = strValidQuestions[iRandFallback];
        }

        // Counting the pick makes later calls prefer other tags.
        m_questionCounts[strGen]++;
        return m_Interview.GetQuestion( strGen );
    }
    

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the rest of this method still runs. It
    /// restores the main view, unloads the stage and queues news with the average response quality.
    /// </summary>
    private void OnExitInterview()
    {
        MusicSystem.PlayMusic(MusicTrackType.GameAmbient, 1.0f);
        
        Destroy(this.gameObject);
        g_bIsVisible = false;

        // re-launch game camera
        m_mainCam?.SetActive(true);
        m_mainCam = null;
        m_camMove?.gameObject.SetActive(true);

        // unload the stage
        SceneManager.UnloadSceneAsync(m_loadedSceneName);

        // reopen the main game window if has been closed
        MainGameWnd.g_MainGameWnd?.gameObject.SetActive(true);

        // queue news based on score
        World.g_World.AddToNewsInterview(World.g_World.GetPlayer(m_ulAttendee), m_Interview.m_Title, m_fTotalResponseQuality / m_lResponseCount);

        World.g_World.EnableLights();
    }

    /// <summary>
    /// One tail per flag: intro and outro use the center tail, questions use the right one, and the
    /// response stage hides all three.
    /// </summary>
    private void ToggleDialogTail(bool bLeft, bool bCenter, bool bRight)
    {
        m_AnswerTail_Left.SetActive(bLeft);
        m_AnswerTail_Center.SetActive(bCenter);
        m_AnswerTail_Right.SetActive(bRight);
    }

}
