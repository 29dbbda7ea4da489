/*
 * Builds the news entry for a televised interview. The constructor stores the show name and a
 * response quality and stamps the current week. CalcDescription picks a good or bad story from
 * that quality and fills the show-name tag plus our and the current opponent's tags. It then sets
 * the party icon and entry texts.
 */
using Assets.Code;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    [Serializable]
    class InterviewNewsItem : NewsItem
    {
        protected string m_strForum;
        protected float m_fResponseQuality;

        /// <summary>
        /// Leaves the show name null and the quality at 0, which CalcDescription treats as a bad
        /// interview.
        /// </summary>
        public InterviewNewsItem()
            : base("", -1, -1)
        {
        }
        public InterviewNewsItem(string strIn, float responseQuality)
            : base("", -1, -1)
        {
            m_strForum = strIn;
            SetCurWeekAsBirthdate();
            m_fResponseQuality = responseQuality;
        }

        public void CalcDescription()
        {
            int ulIndex = UnityEngine.Random.Range(0, 3) + 1;

            string strTitle;
            string strDescription;

            World World = World.g_World;

            CCandidateInfo pOurCandidate = World.GetPlayer(GetPlayerID()).GetCandidate();
            CCandidateInfo pOppCandidate = World.GetCurrentOpponent().GetCandidate();

            List<TextTagReplacement> colReplacements = TextTagReplacer.GetStandardReplacements(pOurCandidate);
            colReplacements.AddRange(TextTagReplacer.GetOpponentReplacements(pOppCandidate));
            colReplacements.Add(new TextTagReplacement { tag = "ShowName", qualifier = -1, replacement = m_strForum });

            // A quality below 0.5 selects the Blows keys, otherwise Good. A second random pick
            // from 1 to 3 chooses the story set; for example, 3 with index 1 gives
            // "NewsGoodInterview3Title1".
            if(m_fResponseQuality < 0.5f)	
            {
                int ulWaffle2 = UnityEngine.Random.Range(0, 3) + 1;
                strTitle = "NewsBlowsInterview" + ulWaffle2 + "Title" + ulIndex;
                strDescription = "NewsBlowsInterview" + ulWaffle2;
            }
            else
            {
                int ulWaffle2 = UnityEngine.Random.Range(0, 3) + 1;
                strTitle = "NewsGoodInterview" + ulWaffle2 + "Title" + ulIndex;
                strDescription = "NewsGoodInterview" + ulWaffle2;
            }

            string szDetails = Localization.GetString("NewsItems", strDescription);
            string szHeadline = Localization.GetString("NewsItems", strTitle);

            szDetails = TextTagReplacer.ReplaceTags(szDetails, colReplacements);
            szHeadline = TextTagReplacer.ReplaceTags(szHeadline, colReplacements);

            SetDetailsTitleText(szHeadline);
            SetDetailsText(szDetails);

            // Right-party candidates get the R icon, and any other party gets the D icon.
            if (pOurCandidate.GetPoliticalParty() == PartyCategories.PARTY_RIGHT)
            {
                SetIconImage("gfx//map_data//icons//Forum_TelevisionR.png");
            }
            else
            {
                SetIconImage("gfx//map_data//icons//Forum_TelevisionD.png");
            }

            // The top entry is the localized "InterviewOn" text, a space, then the show name.
            string forumString = Localization.GetString("NewsItems", "InterviewOn") + " " + m_strForum;
            SetTopEntryText(forumString);
            SetBottomEntryText(pOurCandidate.CalcFullname());
        }

        /// <summary>
        /// Returns 4, the code for interview items.
        /// </summary>
        public virtual int GetType() { return 4; }
    }
}
