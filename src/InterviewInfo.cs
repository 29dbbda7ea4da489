using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("Interview")]
public class InterviewInfo
{
    /// <summary>
    /// Unique interview tag.
    /// </summary>
    [XmlElement("InterviewTag")]
    public string m_Tag = null;

    /// <summary>
    /// Display title of the interview. I.E. "Cable News Tonight"
    /// </summary>
	[XmlElement("InterviewTitle")] 
	public string m_Title = null;

	/// <summary>
    /// Path to the ui asset for the logo.
    /// </summary>
    [XmlElement("InterviewLogo")]
    public string m_LogoPath = null;

    /// <summary>
    /// Path to the Unity asset for the interview stage.
    /// </summary>
    [XmlElement("InterviewStage")]
    public string m_StageAsset = null;

    /// <summary>
    /// Path to the Unity asset for the anchor.
    /// </summary>
    [XmlElement("InterviewHost")]
    public string m_HostAsset = null;

    /// <summary>
    /// Path to the XML asset for the questions in this interview.
    /// </summary>
    [XmlElement("InterviewQuestions")]
    public string m_QuestionsFile = null;

    /// <summary>
    /// Which side of the screen the navigation buttons should appear on.
    /// </summary>
    [XmlElement("InterviewScreenSide")]
    public string m_ScreenSide = null;

    /// <summary>
    /// Collection of the questions in this interview instance. Can be overloaded if desired to append more questions.
    /// </summary>
    [XmlIgnore()]
    public List<Question> m_Questions;

    /// <summary>
    /// The collection of responses available to the questions in this interview.
    /// </summary>
    [XmlIgnore()]
    public List<Response> m_Responses;

    /// <summary>
    /// The collection of introductory paragraphs.
    /// </summary>
    [XmlIgnore()]
    public List<string> m_Intros;

    /// <summary>
    /// The collection of concluding paragraphs.
    /// </summary>
    [XmlIgnore()]
    public List<string> m_Outros;

    /// <summary>
    /// Load the questions file.
    /// </summary>
    public void LoadQuestions()
    {
        m_Questions = new List<Question>();
        m_Responses = new List<Response>();

        // Questions, responses, intros and outros are all read from the one questions file; the
        // last two types share the XMLBody root for that reason.
        m_Questions = XMLLoader.LoadXML<QuestionInfoList>(m_QuestionsFile, true, true);
        m_Responses = XMLLoader.LoadXML<ResponseInfoList>(m_QuestionsFile, true, false);
        // The intro and outro lists come from the wrappers' inner lists and are null if the file
        // has no such section.
        m_Intros = XMLLoader.LoadXML<InterviewIntroList>(m_QuestionsFile, true, false).m_intros;
        m_Outros = XMLLoader.LoadXML<InterviewOutroList>(m_QuestionsFile, true, false).m_outros;
    }

    /// <summary>
    /// Get a random question from the stored Questions.
    /// </summary>
    public Question GetRandomQuestion()
	{
		// Random.Range with ints excludes the maximum, so every index is valid; an empty list
		// throws.
		int index = UnityEngine.Random.Range( 0, m_Questions.Count );
		return m_Questions[index];
	}

    /// <summary>
    /// Get a question with the tag. Returns null if not found.
    /// </summary>
    public Question GetQuestion(string questionTag)
    {
        int index = FindQuestionByTag(questionTag);
        if (index == -1)
            return null;

        return m_Questions[index];
    }

    /// <summary>
    /// Get the question at the specified index.
    /// </summary>
    public Question GetQuestion(int questionIndex) { return m_Questions[questionIndex]; }

    /// <summary>
    /// Find the index of the question with a specified tag. Returns -1 if not found.
    /// </summary>
    /// <param name="questionTag"></param>
    /// <returns></returns>
    public int FindQuestionByTag(string questionTag)
    {
        return m_Questions.FindIndex(x => x.m_QuestionTag == questionTag);
    }

    /// <summary>
    /// Get all the responses available for the given question.
    /// </summary>
    /// <param name="questionTag"></param>
    /// <returns></returns>
    public List<Response> GetResponses(string questionTag)
	{
        // An unknown question tag leaves q null, so callers pass tags that exist.
        Question q = GetQuestion(questionTag);
        List<Response> output = new List<Response>();
        for (int i = 0; i < q.m_PossibleResponses.Count; i++)
        {
            // Responses keep the question's listed order. Missing tags are logged and skipped
            // rather than failing the question.
            Response r = GetResponse(q.m_PossibleResponses[i]);
            if (r == null)
            {
                Debug.LogWarning("Missing response " + q.m_PossibleResponses[i] + " from forum " + m_Tag);
                continue;
            }
            output.Add(r);
        }
        return output;
    }

    /// <summary>
    /// Find the response with the given tag, returning null if not found.
    /// </summary>
    public Response GetResponse(string responseTag)
    {
        int index = FindResponseByTag(responseTag);
        if (index == -1)
            return null;

        return m_Responses[index];
    }

    /// <summary>
    /// Find the response at the given index.
    /// </summary>
    public Response GetResponse(int responseIndex) { return m_Responses[responseIndex]; }

    /// <summary>
    /// Find the index of the response with a specified tag. Returns -1 if not found.
    /// </summary>
    /// <param name="responseTag"></param>
    /// <returns></returns>
    public int FindResponseByTag(string responseTag)
    {
        return m_Responses.FindIndex(x => x.m_Tag == responseTag);
    }

    // find all questions that are applicable to a given issue
    public List<string> FindAvailableQuestions( string issueName )
    {
        List<string> questions = new List<string>();
        for( int i = 0; i < m_Questions.Count; ++i )
        {
            // Only main questions (non-zero m_MainQuestion) are offered as openers.
            if( m_Questions[i].m_MainQuestion != 0 )
            {
                // An empty issue name matches every main question.
                if( issueName == "" || m_Questions[i].m_IssueTag == issueName )
                {
                    questions.Add( m_Questions[i].m_QuestionTag );
                }
            }
        }
        return questions;
    }

    public string GetRandomIntro()
    {
        // Same selection as GetRandomQuestion; an empty intro list throws.
        int index = UnityEngine.Random.Range(0, m_Intros.Count);
        return m_Intros[index];
    }

    public string GetRandomOutro()
    {
        // Same selection as GetRandomQuestion; an empty outro list throws.
        int index = UnityEngine.Random.Range(0, m_Outros.Count);
        return m_Outros[index];
    }
}

/// <summary>
/// Root type for a file listing all interviews; each entry names its own questions file.
/// </summary>
[Serializable]
[XmlRoot("Interviews")]
public class InterviewInfoList : List<InterviewInfo> { }

[Serializable]
[XmlRoot("XMLBody")]
public class InterviewIntroList
{
    /// <summary>
    /// The list of introductory paragraphs for an interview
    /// </summary>
    [XmlArray("Intros"), XmlArrayItem("Intro")]
    public List<string> m_intros;
}

[Serializable]
[XmlRoot("XMLBody")]
public class InterviewOutroList
{
    /// <summary>
    /// The list of concluding paragraphs for an interview
    /// </summary>
    [XmlArray("Outros"), XmlArrayItem("Outro")]
    public List<string> m_outros;
}
