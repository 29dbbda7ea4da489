/*
 * Builds the news entry for a headquarters upgrade. The level, type, state and player are stored
 * through setters, and CalcDescription reads them back. It compares the candidate's home state and
 * party with the state's majority party to choose localized texts, then fills standard, state-name
 * and state-party tags. The background picture is kept as an asset name and loaded on request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    [Serializable]
    class HQUpgradeNewsItem : NewsItem
    {
        /// <summary>
        /// Asset name of the background picture.
        /// </summary>
        protected string m_strBackgroundImage;
        protected int m_ulHQLevel;
        protected int m_ulHQType;

        public HQUpgradeNewsItem()
            : base("", -1, -1)
        {
        }

        public Sprite GetBackgroundImage()
        {
            // Loads the sprite from the "uiassets" bundle by the stored name on every call.
            return AssetBundleManager.LoadAsset<Sprite>(m_strBackgroundImage, "uiassets");
        }

        public void SetBackgroundImage(string szBackgroundImage)
        {
            m_strBackgroundImage = szBackgroundImage;
        }

        public int GetHQLevel()
        {
            return m_ulHQLevel;
        }

        public void SetHQLevel(int ulValueIn)
        {
            m_ulHQLevel = ulValueIn;
        }

        public int GetHQType()
        {
            return m_ulHQType;
        }

        public void SetHQType(int ulValueIn)
        {
            m_ulHQType = ulValueIn;
        }

        public void CalcDescription()
        {
            bool bHomeStateMark = false;
            bool bSameParty = false;

            int ulIndex = UnityEngine.Random.Range(0, 3) + 1;

            CMap Map = CMap.g_CMap;

            World World = World.g_World;
            CState pState = Map.GetState(GetStateID());
            CCandidateInfo pCandidate = World.GetPlayer(GetPlayerID()).GetCandidate();
            PartyCategories Party = pCandidate.GetPoliticalParty();

            string strTitle;
            string strDescription;

            List<TextTagReplacement> colReplacements = TextTagReplacer.GetStandardReplacements(pCandidate);

            colReplacements.Add(new TextTagReplacement { tag = "StateName", qualifier = -1, replacement = pState.GetName() });
            // StateParty shows the name of the state's majority party.
            colReplacements.Add(new TextTagReplacement { tag = "StateParty", qualifier = -1, replacement = Helpers.GetPartyName((int)pState.GetMajorityParty()) });

            if (pCandidate.m_homeState == GetStateID())
                bHomeStateMark = true;
            // bSameParty is true when the candidate's party differs from the state's majority
            // party, and that case selects the DiffParty keys below.
            if (pCandidate.GetPoliticalParty() != pState.GetMajorityParty())
                bSameParty = true;

            int ulHQType = GetHQType();

            // Level 1 varies only by party match and level 2 only by home state. Any other level,
            // not just 3, falls to the L3 keys.
            if (GetHQLevel() == 1)
            {
                if (bSameParty)
                {
                    strTitle = "NewsL1HQDiffParty1Title" + ulIndex;
                    strDescription = "NewsL1HQDiffParty1";
                }
                else
                {
                    strTitle = "NewsL1HQSameParty1Title" + ulIndex;
                    strDescription = "NewsL1HQSameParty1";
                }
                }
            else if (GetHQLevel() == 2)
            {
                if (bHomeStateMark)
                {
                    strTitle = "NewsL2HQHomeState1Title" + ulIndex;
                    strDescription = "NewsL2HQHomeState1";
                }
                else
                {
                    strTitle = "NewsL2HQDefault1Title" + ulIndex;
                    strDescription = "NewsL2HQDefault1";
                }
            }
            else
            {
                if (bHomeStateMark)
                {
                    strTitle = "NewsL3HQHomeState1Title" + ulIndex;
                    strDescription = "NewsL3HQHomeState1";
                }
                else
                {
                    strTitle = "NewsL3HQDefault1Title" + ulIndex;
                    strDescription = "NewsL3HQDefault1";
                }
            }

            string szDetails = Localization.GetString("NewsItems", strDescription);
            string szHeadline = Localization.GetString("NewsItems", strTitle);

            szDetails = TextTagReplacer.ReplaceTags(szDetails, colReplacements);
            szHeadline = TextTagReplacer.ReplaceTags(szHeadline, colReplacements);

            SetDetailsTitleText(szHeadline);
            SetDetailsText(szDetails);
        }

        /// <summary>
        /// Returns 3, the code for HQ upgrade items.
        /// </summary>
        public virtual int GetType() { return 3; }

    }
}
