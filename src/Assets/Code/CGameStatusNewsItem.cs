/*
 * Writes the periodic race-status report. CalcGameUpdateDescription compares this item's birth
 * week with milestones derived from the week goal: the start, each quarter and the final week. At
 * the quarters it asks the world whether the race is a dead heat and who led at this quarter and
 * the previous one, choosing Still or Now, Winning or Losing keys. The chosen localized headline
 * and details get standard, opponent, week-goal and half-way tags, and a fixed icon is set. The
 * player ID must be set before the call, because the leader is compared against it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

namespace Assets.Code
{
	[Serializable]
	class CGameStatusNewsItem : NewsItem
	{
		public CGameStatusNewsItem()
			: base("", -1, -1)
		{
		}

		public void CalcGameUpdateDescription()
		{
			bool bQuandaryOne = false;
			bool bQuandaryTwo = false;
			bool bQuandaryThree = false;
			bool bQuandaryFour = false;

			int ulIndex = UnityEngine.Random.Range(0, 3) + 1;

			string strTitle = "";
			string strDescription = "";

			string ourStandingData = "";
			string oppStandingData = "";
			string weekGoal = "";
			string secondAncher = "";
					
			CCandidateInfo player = World.g_World.GetCurrentPlayer().GetCandidate();
			CCandidateInfo opponent = World.g_World.GetCurrentOpponent().GetCandidate();
			CState pOurState = CMap.g_CMap.GetState(player.m_homeState);
			CState pOppState = CMap.g_CMap.GetState(opponent.m_homeState);

			// The week goal and its half are passed as text for the WeekGoal and 2ndQuarterWeek
			// tags; for example, a goal of 12 gives "12" and "6".
			weekGoal = World.g_World.GetWeekGoal() + "";
			secondAncher = World.g_World.GetWeekGoal() / 2 + "";
			int PoliticalParty = player.m_politicalParty;

			List<TextTagReplacement> colReplacements = TextTagReplacer.GetStandardReplacements(player);
			colReplacements.AddRange(TextTagReplacer.GetOpponentReplacements(opponent));
			colReplacements.Add(new TextTagReplacement { tag="WeekGoal", qualifier = -1, replacement = weekGoal });
			colReplacements.Add(new TextTagReplacement { tag = "2ndQuarterWeek", qualifier = -1, replacement = secondAncher});

			bool bStart = GetBirthWeek() == 0;
			// Milestones use integer division, so a goal of 10 gives weeks 2, 5, 7 (30/4) and 9.
			// When a small goal makes two milestones coincide, the earlier branch below wins.
			bQuandaryOne = GetBirthWeek() == World.g_World.GetWeekGoal() / 4;
			bQuandaryTwo = GetBirthWeek() == World.g_World.GetWeekGoal() / 2;
			bQuandaryThree = GetBirthWeek() == (World.g_World.GetWeekGoal()) * 3 / 4;
			bQuandaryFour = GetBirthWeek() == (World.g_World.GetWeekGoal() - 1);

			if (bStart)
			{
				// Picks one of two opening stories; for example, 2 with index 3 gives
				// "NewsBeginNewGame2Title3".
				int ulWaffle = UnityEngine.Random.Range(0, 2) + 1;
				strTitle = "NewsBeginNewGame" + ulWaffle + "Title" + ulIndex;
				strDescription = "NewsBeginNewGame" + ulWaffle;
			}
			else if (bQuandaryOne)
			{
				// A dead heat overrides the leader check at every quarter.
				if (World.g_World.IsDeadHeat())
				{
					strTitle = "News1stQuarterDeadHeat1Title" + ulIndex;
					strDescription = "News1stQuarterDeadHeat1";
				}
				else if(World.g_World.GetWinningCandidate(World.GAMESTATUS_FIRSTQUARTER) == GetPlayerID())
				{
					strTitle = "News1stQuarterWinning1Title" + ulIndex;
					strDescription = "News1stQuarterWinning1";
				}
                else
				{
					strTitle = "News1stQuarterLosing1Title" + ulIndex;
					strDescription = "News1stQuarterLosing1";
				}
			}
			else if (bQuandaryTwo)
			{
				if (World.g_World.IsDeadHeat())
				{
					strTitle = "News2ndQuarterDeadHeat1Title" + ulIndex;
					strDescription = "News2ndQuarterDeadHeat1";
				}
				else if(World.g_World.GetWinningCandidate(World.GAMESTATUS_SECONDQUARTER) == GetPlayerID())
				{
					// When we lead now, the first-quarter leader decides between Still winning and
					// Now winning.
					if (World.g_World.GetWinningCandidate(World.GAMESTATUS_FIRSTQUARTER) == GetPlayerID())
					{
						strTitle = "News2ndQuarterStillWinning1Title" + ulIndex;
						strDescription = "News2ndQuarterStillWinning1";
					}
                    else
					{
						strTitle = "News2ndQuarterNowWinning1Title" + ulIndex;
						strDescription = "News2ndQuarterNowWinning1";
					}
				}
				else if(World.g_World.GetWinningCandidate(World.GAMESTATUS_FIRSTQUARTER) == GetPlayerID())
				{
					// When we don't lead now but led at the first quarter, the keys are NowLosing;
					// when we led at neither, they are StillLosing.
					strTitle = "News2ndQuarterNowLosing1Title" + ulIndex;
					strDescription = "News2ndQuarterNowLosing1";
				}
				else
				{
					strTitle = "News2ndQuarterStillLosing1Title" + ulIndex;
					strDescription = "News2ndQuarterStillLosing1";
				}
			}
			else if (bQuandaryThree)
			{
				if (World.g_World.IsDeadHeat())
				{
					strTitle = "News3rdQuarterDeadHeat1Title" + ulIndex;
					strDescription = "News3rdQuarterDeadHeat1";
				}
				else if(World.g_World.GetWinningCandidate(World.GAMESTATUS_THIRDQUARTER) == GetPlayerID())
				{
					// The third quarter compares with the second-quarter leader in the same way.
					if (World.g_World.GetWinningCandidate(World.GAMESTATUS_SECONDQUARTER) == GetPlayerID())
					{
						strTitle = "News3rdQuarterStillWinning1Title" + ulIndex;
						strDescription = "News3rdQuarterStillWinning1";
					}
                    else
					{
						strTitle = "News3rdQuarterNowWinning1Title" + ulIndex;
						strDescription = "News3rdQuarterNowWinning1";
					}
				}
				else if(World.g_World.GetWinningCandidate(World.GAMESTATUS_SECONDQUARTER) == GetPlayerID())
				{
					strTitle = "News3rdQuarterNowLosing1Title" + ulIndex;
					strDescription = "News3rdQuarterNowLosing1";
				}
				else
				{
					strTitle = "News3rdQuarterStillLosing1Title" + ulIndex;
					strDescription = "News3rdQuarterStillLosing1";
				}
			}
			else if(bQuandaryFour)
			{
				// The week before the goal always gets the default last-update keys, with no
				// leader check.
				strTitle = "NewsLastUpdateDefault1Title" + ulIndex;
				strDescription = "NewsLastUpdateDefault1";
			}

			// If the birth week matches no milestone, both keys are still the empty strings they
			// were initialized to.
			string szDetails = Localization.GetString("NewsItems", strDescription);
			string szHeadline = Localization.GetString("NewsItems", strTitle);

			szDetails = TextTagReplacer.ReplaceTags(szDetails, colReplacements);
			szHeadline = TextTagReplacer.ReplaceTags(szHeadline, colReplacements);

			SetDetailsTitleText(szHeadline);
			SetDetailsText(szDetails);

			// The same icon is used whichever branch was taken.
			SetIconImage("gfx//map_data//icons//Button_Icon.png");
		}

		/// <summary>
		/// Returns 6, the code for game-status items.
		/// </summary>
		public virtual int GetType() { return 6; }

	}
}
