/*
 * Builds the news entry for a fundraiser. The constructor records the amount raised, stamps the
 * current week and resolves the state and player IDs. CalcDescription then uses how often that
 * player has fundraised in the state and the candidate's fundraising ability to pick localized
 * texts. It fills the money and state tags and sets the party icon and entry texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Code;

namespace Assets.Code
{
	[Serializable]
	class FundraiserNewsItem : NewsItem
	{
		protected int m_ulFundsGained;

		public FundraiserNewsItem()
			: base("", -1, -1)
		{
		}
		/// <summary>
		/// A null state or candidate leaves the matching ID as the base constructor set it. The
		/// player ID is found from the candidate's party.
		/// </summary>
		public FundraiserNewsItem(CCandidateInfo pCandidateIn, CState pStateIn, int ulFundsIn)
			: base("", -1, -1)
		{
			m_ulFundsGained = ulFundsIn;
			SetCurWeekAsBirthdate();

			if (pStateIn != null)
				SetStateID(pStateIn.GetStateID());

			if (pCandidateIn != null)
				SetPlayerID(World.g_World.GetPlayerIDFromParty((PartyCategories)pCandidateIn.m_politicalParty));
		}

		public void CalcDescription()
		{
			CState state = CMap.g_CMap.GetState(m_ulStateID);
			CCandidateInfo candidate = World.g_World.GetPlayer(GetPlayerID()).GetCandidate();
			int randIndex = UnityEngine.Random.Range(0, 3) + 1;
			int numTimesFundraised = state.GetNumTimesFundraised(GetPlayerID());

			string strTitle;
			string strDescription;

			string buffer = "$";
			// The amount is shown as plain digits after a dollar sign; for example, 25000 gives
			// "$25000".
			buffer += m_ulFundsGained;
			
			List<TextTagReplacement> colReplacements = TextTagReplacer.GetStandardReplacements(candidate);
			colReplacements.Add(new TextTagReplacement { tag = "MoneyRaised", qualifier = -1, replacement = buffer });
			colReplacements.Add(new TextTagReplacement { tag = "StateName", qualifier = -1, replacement = state.GetName() });

			
			// One fundraiser gives the First keys, two to four give the Few keys, and any other
			// count, including zero, gives the Many keys. In the first two bands, an ability below
			// 3 selects LowSkill and anything else MidSkill.
			if(numTimesFundraised == 1)
            {
                if (candidate.m_fundraisingAbility < 3)
                {
                    strTitle = "NewsFundraiserLowSkillFirstTitle" + randIndex;
                    strDescription = "NewsFundraiserLowSkillFirst";
                }
                else
                {
                    strTitle = "NewsFundraiserMidSkillFirstTitle" + randIndex;
                    strDescription = "NewsFundraiserMidSkillFirst";
                }
            }
			else if(numTimesFundraised <= 4)
			{
				if(candidate.m_fundraisingAbility < 3)
				{
					strTitle = "NewsFundraiserLowSkillFewTitle" + randIndex;
					strDescription = "NewsFundraiserLowSkillFew";
				}
				else
				{
					strTitle = "NewsFundraiserMidSkillFewTitle" + randIndex;
					strDescription = "NewsFundraiserMidSkillFew";
				}
			}
			else
			{
				strTitle = "NewsFundraiserManyTitle" + randIndex;
				strDescription = "NewsFundraiserMany";
			}

			if ((int)candidate.GetPoliticalParty() == (int)PartyCategories.PARTY_LEFT)
			{
				SetIconImage("gfx//map_data//icons//Fundraiser_Dem.png");
			}
			else
			{
				SetIconImage("gfx//map_data//icons//Fundraiser_Rep.png");
			}

			string szDetails = Localization.GetString("NewsItems", strDescription);
			string szHeadline = Localization.GetString("NewsItems", strTitle);

			szDetails = TextTagReplacer.ReplaceTags(szDetails, colReplacements);
			szHeadline = TextTagReplacer.ReplaceTags(szHeadline, colReplacements);

			SetDetailsTitleText(szHeadline);
			SetDetailsText(szDetails);

            // The top entry is the state's short name plus the localized "Fundraiser" word, and
            // the bottom entry is the candidate's full name.
            string fundraiserString = state.GetShortName() + " " + Localization.GetString("NewsItems", "Fundraiser");
            SetTopEntryText(fundraiserString);
			SetBottomEntryText(candidate.CalcFullname());
		}

		/// <summary>
		/// Returns 5, the code for fundraiser items.
		/// </summary>
		public virtual int GetType() { return 5; }

	}
}
