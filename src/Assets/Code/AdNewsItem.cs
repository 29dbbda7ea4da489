/*
 * Builds the news entry for a single campaign advertisement. InitFromAd copies state, creator,
 * target, issue, images and copy text out of a CAd, and fills the top entry and an age line.
 * CalcDescription then reads those stored IDs back, scans both players' ad lists and the week
 * counters, and picks one localized headline and details pair whose tags it fills. CalcDescription
 * needs the state, player, target and issue set first, either by InitFromAd or by the setters. It
 * replaces the details title and text that InitFromAd wrote.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    [Serializable]
    class AdNewsItem : NewsItem
    {
        /// <summary>
        /// Asset name of the candidate picture, turned into a sprite only when GetCandidateImage is
        /// called.
        /// </summary>
        protected string m_strCandidateImage;
        protected string m_strCopyText;
        protected string m_strTagText;
        protected string m_strIssue;
        protected int m_ulTargetID;
        /// <summary>
        /// Media type copied from the ad in InitFromAd.
        /// </summary>
        protected int m_ulAdType;

        public AdNewsItem()
            : base("", -1, -1)
        {
        }

        public Sprite GetCandidateImage()
        {
            // Looks the stored name up in the "uiassets" bundle on every call, so a name changed
            // through SetCandidateImage takes effect on the next call.
            return AssetBundleManager.LoadAsset<Sprite>(m_strCandidateImage, "uiassets");
        }

        public void SetCandidateImage(string szCandidateImage)
        {
            m_strCandidateImage = szCandidateImage;
        }

        public string GetCopyText()
        {
            return m_strCopyText;
        }

        public void SetCopyText(string szCopyText)
        {
            m_strCopyText = szCopyText;
        }

        public string GetTagText()
        {
            return m_strTagText;
        }

        public void SetTagText(string szTagText)
        {
            m_strTagText = szTagText;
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

        public void InitFromAd(CAd pAd)
        {
            World World = World.g_World;
            CIssue CurrentIssue = World.GetIssue(pAd.GetIssue());

            CMap Map = CMap.g_CMap;
            CState pState = Map.GetState(pAd.GetCurrentState());

            string buffer;
            // The top entry reads as the state's short name followed by ", Advertisement".
            buffer = pState.GetShortName();
            buffer += ", Advertisement";
            SetTopEntryText(buffer);

            World.GetPlayerParty(pAd.GetWhoCreatedID());

            // The ad writes its image names and copy/tag text back into these fields through ref
            // parameters.
            pAd.GetAdImage(ref this.m_strDisplayImage);
            pAd.GetAdText(ref this.m_strCopyText, ref this.m_strTagText);
            pAd.GetCandidateImage(ref this.m_strCandidateImage);
            // These setters store the IDs and issue that CalcDescription later reads back through
            // the getters.
            SetStateID(pAd.GetCurrentState());
            SetPlayerID(pAd.GetWhoCreatedID());
            SetTargetID(pAd.GetWhoTargetedID());
            SetIssue(pAd.GetIssue());
            this.m_ulAdType = pAd.GetMediaType();
            // The details title is always the localized "Television" label here, whatever the
            // media type is.
            SetDetailsTitleText(Localization.GetString("CreateAdWnd", "Television"));

            // An age line is added only when the ad has spent a nonzero time in its state; for
            // example, 3 gives the localized "Age" label, a space, then "3". Otherwise the details
            // text is left as it was.
            if (pAd.GetTimeInState() != 0)
            {
                buffer = Localization.GetString("AssetInfoWnd", "Age");
                buffer += " ";
                buffer += pAd.GetTimeInState().ToString();
                SetDetailsText(buffer);
            }
        }

        public void CalcDescription()
        {
            bool bAttackInState = false;
            bool bOnDefensive = false;
            int ulOurPoliticalAds = 0;
            int ulOppPoliticalAds = 0;
            int ulTotalPoliticalAdsInState = 0;
            int ulTotalPoliticalAdsOnThisIssue = 0;
            int ulTotalNationalIssueAds = 0;
            int ulIsOurPoliticalIsCorrectIsNeg = 0;
            string strDescription;
            string strTitle;


            // Unity's integer Range excludes the upper bound, so this yields 1, 2 or 3, which
            // picks one of three headline variants.
            int ulIndex = UnityEngine.Random.Range(0, 3) + 1;

            World World = World.g_World;
            CIssue CurrentIssue;
            CMap Map = CMap.g_CMap;
            CState pState = Map.GetState(GetStateID());

            CCandidateInfo pOurCandidate = World.GetPlayer(GetPlayerID()).GetCandidate();

            CCandidateInfo pAttackedCandidate = World.GetPlayer(GetTargetID()).GetCandidate();
            // The opponent is taken as the other of players 0 and 1; for example, ID 0 gives 1.
            CCandidateInfo pOppCandidate = World.GetPlayer(1 - GetPlayerID()).GetCandidate();

            pOurCandidate.CalcFullname();
            string sOurLastName = pOurCandidate.m_lastName;
            pAttackedCandidate.CalcFullname();
            string sAttackedLastName = pAttackedCandidate.m_lastName;
            string sStateName = pState.GetName();
            string sIssueName;
            CurrentIssue = World.GetIssue(GetIssue());
            sIssueName = CurrentIssue.GetDisplayName();


            List<TextTagReplacement> colReplacements;

            colReplacements = TextTagReplacer.GetStandardReplacements(pOurCandidate);
            colReplacements.AddRange(TextTagReplacer.GetOpponentReplacements(pOppCandidate));
            // Target tags come from the attacked candidate, which is our own candidate when the ad
            // targets its creator.
            colReplacements.Add(new TextTagReplacement { tag = "TargetName", qualifier = -1, replacement = pAttackedCandidate.CalcFullname() });
            colReplacements.Add(new TextTagReplacement { tag = "TargetLName", qualifier = -1, replacement = pAttackedCandidate.m_lastName });
            colReplacements.Add(new TextTagReplacement { tag = "TargetFName", qualifier = -1, replacement = pAttackedCandidate.m_firstName });
            colReplacements.Add(new TextTagReplacement { tag = "StateName", qualifier = -1, replacement = pState.GetName() });
            colReplacements.Add(new TextTagReplacement { tag = "IssueName", qualifier = -1, replacement = sIssueName });


            // An item whose target differs from its player counts as an attack.
            if (GetPlayerID() != GetTargetID())
                bAttackInState = true;
            List<CAd> ourAds = World.GetPlayerAds(GetPlayerID());
            List<CAd> oppAds = World.GetPlayerAds(1 - GetPlayerID());
            // For each of our ads, a matching issue anywhere counts toward the national total. A
            // matching state counts toward the in-state total, and among those, ads aimed at
            // someone other than their creator also count as our attack ads.
            foreach (CAd ad in ourAds)
            {
                if (ad.GetIssue() == GetIssue())
                    ulTotalNationalIssueAds++;

                if (ad.GetCurrentState() == GetStateID())
                {
                    ulTotalPoliticalAdsInState++;

                    if (ad.GetWhoCreatedID() != ad.GetWhoTargetedID())
                        ulOurPoliticalAds++;
                }
            }
            // Any opponent ad in this state that targets our player puts us on the defensive.
            foreach (CAd ad in oppAds)
            {
                if (ad.GetCurrentState() == GetStateID())
                {
                    ulOppPoliticalAds++;

                    if (ad.GetWhoTargetedID() == GetPlayerID())
                    {
                        bOnDefensive = true;
                        ulIsOurPoliticalIsCorrectIsNeg++;
                    }

                }
            }

            // Branches are tried in order and the first match wins, so the last-weeks case beats
            // every other. For example, a week goal of 20 and a birth week of 18 give 2, which
            // selects it even when we are on the defensive.
            if (World.g_World.GetWeekGoal() - GetBirthWeek() <= 2)
            {
                strTitle = "NewsAdLastWeeks1Title" + ulIndex;
                strDescription = "NewsAdLastWeeks1";
            }
            else if (GetBirthWeek() <= 2)
            {
                strTitle = "NewsAdFirstWeeks1Title" + ulIndex;
                strDescription = "NewsAdFirstWeeks1";
            }
            else if (bOnDefensive && bAttackInState != false)
            {
                // Being on the defensive while our item attacks selects the negative defence keys.
                // Being on the defensive without attacking selects the positive defence keys next.
                strTitle = "NewsAdDefNegative1Title" + ulIndex;
                strDescription = "NewsAdDefNegative1";
            }
            else if (bOnDefensive)
            {
                strTitle = "NewsAdDefPositive1Title" + ulIndex;
                strDescription = "NewsAdDefPositive1";
            }
            else if (ulTotalNationalIssueAds >= 5)
            {
                // Five or more of our ads on this issue, counted nationwide, select the national
                // keys.
                strTitle = "NewsAdNational1Title" + ulIndex;
                strDescription = "NewsAdNational1";
            }
            else if (bAttackInState && !bOnDefensive && ulOurPoliticalAds == 1)
            {
                // bOnDefensive is already false at this point. One attack ad in this state gives
                // the first-negative keys, and more than one gives the more-negative keys.
                strTitle = "NewsAdFirstNegative1Title" + ulIndex;
                strDescription = "NewsAdFirstNegative1";
            }
            else if (bAttackInState && !bOnDefensive && ulOurPoliticalAds > 1)
            {
                strTitle = "NewsAdMoreNegative1Title" + ulIndex;
                strDescription = "NewsAdMoreNegative1";
            }
            else if (ulTotalPoliticalAdsInState == 1)
            {
                // The remaining cases depend on the count of all our ads in this state: one gives
                // first-positive, more give more-positive, and zero falls to the default keys.
                strTitle = "NewsAdFirstPositive1Title" + ulIndex;
                strDescription = "NewsAdFirstPositive1";
            }
            else if (ulTotalPoliticalAdsInState > 1)
            {
                strTitle = "NewsAdMorePositive1Title" + ulIndex;
                strDescription = "NewsAdMorePositive1";
            }
            else
            {
                strTitle = "NewsAdDefault1Title" + ulIndex;
                strDescription = "NewsAdDefault1";
            }

            // Only the title key carries the variant number, as in "NewsAdNational1Title2"; the
            // details key is the same for all three variants.
            string szDetails = Localization.GetString("NewsItems", strDescription);
            string szHeadline = Localization.GetString("NewsItems", strTitle);

            szDetails = TextTagReplacer.ReplaceTags(szDetails, colReplacements);
            szHeadline = TextTagReplacer.ReplaceTags(szHeadline, colReplacements);

            SetDetailsTitleText(szHeadline);
            SetDetailsText(szDetails);
            // The bottom entry shows the issue's display name.
            SetBottomEntryText(sIssueName);
        }

        /// <summary>
        /// Returns 1, the code for ad items; the other news classes here return 2 to 7.
        /// </summary>
        public virtual int GetType() { return 1; }
    }
}
