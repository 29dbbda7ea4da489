/*
 * Builds the news entry for a campaign speech. InitFromSpeechData copies state, speaker, target
 * and issue from the speech message, sets fixed top, bottom and details texts, then calls
 * CalcDescription. CalcDescription replaces the details title and text with a localized story
 * chosen from the speech's stance, the item's age, the player's charisma and whether the speech
 * targets another player. When the message marks a running mate, the running mate is the speaker,
 * which changes the tags and the party icon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    [Serializable]
    class CampaignNewsItem : NewsItem
    {
        protected string m_strCampaignText;
        protected int m_ulTargetID;
        protected string m_strIssue;

        public CampaignNewsItem()
            : base("", -1, -1)
        {
        }

        public int GetTargetID()
        {
            return m_ulTargetID;
        }

        public void SetTargetID(int ulValueIn)
        {
            m_ulTargetID = ulValueIn;
        }

        public string GetIssue()
        {
            return m_strIssue;
        }

        public void SetIssue(string strValueIn)
        {
            m_strIssue = strValueIn;
        }

        public string GetCampaignText()
        {
            return m_strCampaignText;
        }

        public void SetCampaignText(string szCampaignText)
        {
            m_strCampaignText = szCampaignText;
        }

        public void InitFromSpeechData(GAMEMSG_SPEECHDATA rCampaignData)
        {
            World World = World.g_World;

            CIssue pIssue = World.GetIssue(rCampaignData.szIssue);

            // The top entry stays "Campaign Speech" and the bottom entry stays the issue name, but
            // the details texts set here are overwritten by CalcDescription.
            SetTopEntryText("Campaign Speech");
            SetBottomEntryText(pIssue.GetDisplayName());
            SetDetailsText("Campaign Speech Details. SCOIT!!!!!");
            SetDetailsTitleText("Campaign Speech");

            // These setters must run before CalcDescription, which reads the values back through
            // the getters.
            SetStateID(rCampaignData.ulStateID);
            SetPlayerID(rCampaignData.ulPlayerID);
            SetTargetID(rCampaignData.ulTargetID);
            SetIssue(rCampaignData.szIssue);

            CalcDescription(rCampaignData);
        }

        public void CalcDescription(GAMEMSG_SPEECHDATA rCampaignData)
        {
            bool bRunningMate = rCampaignData.bIsRunningMate;
            // A false position in the message means the speech opposes the issue.
            bool bOppose = !rCampaignData.bPosition;
            bool bIsCurrentTarget = false;
            bool bFirstWeek = false;
            bool bStatureHigh = false;
            int ulIndex = UnityEngine.Random.Range(0, 3) + 1;
            int ulWaffle;
            string strTitle;
            string strDescription;


            World World = World.g_World;
            CMap Map = CMap.g_CMap;
            CState pState = Map.GetState(GetStateID());

            CCandidateInfo pCandidate = World.GetPlayer(GetPlayerID()).GetCandidate();
            if (bRunningMate)
                pCandidate = World.GetPlayer(GetPlayerID()).GetRunningMate();

            CCandidateInfo pOppCandidate = World.GetPlayer(GetTargetID()).GetCandidate();
            CIssue pIssue = World.GetIssue(GetIssue());

            List<TextTagReplacement> colReplacements = TextTagReplacer.GetStandardReplacements(pCandidate);
            colReplacements.Add(new TextTagReplacement { tag = "TargetName", qualifier = -1, replacement = pOppCandidate.CalcFullname() });
            colReplacements.Add(new TextTagReplacement { tag = "TargetLName", qualifier = -1, replacement = pOppCandidate.m_lastName});
            colReplacements.Add(new TextTagReplacement { tag = "TargetFName", qualifier = -1, replacement = pOppCandidate.m_firstName});
            colReplacements.Add(new TextTagReplacement { tag = "StateName", qualifier = -1, replacement = pState.GetName()});
            colReplacements.Add(new TextTagReplacement { tag = "IssueName", qualifier = -1, replacement = pIssue.GetDisplayName() });

            float flCharisma;
            // A charisma of 7.0 or more counts as high stature.
            flCharisma = World.GetPlayer(GetPlayerID()).GetPoliticalScore("_CHARISMA",Int32.MaxValue);

            // Targeting a player other than the speaker marks the speech as negative.
            bIsCurrentTarget = GetPlayerID() != GetTargetID();
            if (GetBirthWeek() <= 2)
                bFirstWeek = true;

            if (flCharisma >= 7.0f)
                bStatureHigh = true;

            // The first match wins. Any opposing speech uses the oppose keys whatever its age or
            // target. Within the first weeks (birth week 2 or less), the target decides between
            // the negative and positive keys.
            if (bOppose)
            {
                strTitle = "NewsCampaignOpposeDefault1Title" + ulIndex;
                strDescription = "NewsCampaignOpposeDefault1";
            }
            else if (bFirstWeek)
            {
                if (bIsCurrentTarget)
                {
                    strTitle = "NewsCampaignNegFirstWeeks1Title" + ulIndex;
                    strDescription = "NewsCampaignNegFirstWeeks1";
                }
                else
                {
                    strTitle = "NewsCampaignPosFirstWeeks1Title" + ulIndex;
                    strDescription = "NewsCampaignPosFirstWeeks1";
                }
            }
            else if (bStatureHigh && !bIsCurrentTarget)
            {
                // High charisma on a speech that targets no one else picks one of two title sets;
                // for example, 2 with index 1 gives "NewsCampaignPosHiCharisma2Title1".
                ulWaffle = UnityEngine.Random.Range(0, 2) + 1;
                strTitle = "NewsCampaignPosHiCharisma" + ulWaffle + "Title" + ulIndex;
                strDescription = "NewsCampaignPosHiCharisma1";
            }
            else
            {
                // This covers negative speeches after the first weeks and positive ones with
                // charisma under 7.
                strTitle = "NewsCampaignPosDefault1Title" + ulIndex;
                strDescription = "NewsCampaignPosDefault1";
            }

            string szDetails = Localization.GetString("NewsItems", strDescription);
            string szHeadline = Localization.GetString("NewsItems", strTitle);

            szDetails = TextTagReplacer.ReplaceTags(szDetails, colReplacements);
            szHeadline = TextTagReplacer.ReplaceTags(szHeadline, colReplacements);

            SetDetailsTitleText(szHeadline);
            SetDetailsText(szDetails);

            // Left-party speakers get the Dem icon, and every other party gets the Rep icon.
            if ((int) pCandidate.GetPoliticalParty() == (int)PartyCategories.PARTY_LEFT)
            {
                SetIconImage("gfx//map_data//icons//Dem_Speech.png");
            }
            else
            {
                SetIconImage("gfx//map_data//icons//Rep_Speech.png");
            }
        }

        /// <summary>
        /// Returns 2, the code for campaign speech items.
        /// </summary>
        public virtual int GetType() { return 2; }

    }
}
