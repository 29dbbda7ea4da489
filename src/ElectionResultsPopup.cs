/*
 * Builds the end-of-election popup for the current player: it reads the final electoral and
 * popular results, awards stats and achievements for a win, and fills the headline, summary texts,
 * vote counts, difficulty and score. It also places the player's and running mate's bobbleheads on
 * the end-game stage with a happy or sad mood and turns off the post effect that does not match
 * the outcome. All of this runs once, from Awake. A static flag records visibility for IsVisible;
 * it is cleared by the view-map and main-menu buttons and follows OnEnable and OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

public class ElectionResultsPopup : MonoBehaviour
{
    #region Member Data
    public Text m_headerText;
    public Text m_headerSubText;
    public Text m_electoralVotesValue;
	public Text m_popularVoteValue;
	public Text m_difficultyValue;
	public Text m_scoreValue;

	public ListboxManager m_resultsFlavorListbox;
    #endregion // Member Data

	private static ElectionResultsPopup g_electionResultsPopup = null;
	private static bool g_bIsVisible = false;

	#region Unity Interface
	/// <summary>
	/// Results are filled as soon as the popup is created, so World and the players must already
	/// hold the final election data.
	/// </summary>
	void Awake()
	{
        g_electionResultsPopup = this;
		g_bIsVisible = true;
		FillResultsInternal();
	}
	#endregion

	#region Button Handling
	public void OnExitPollsButton()
	{		
		PopupManager.UnhidePopup_Polls("Canvas_Cam2");
	}

	/// <summary>
	/// Leaves the results to show the map, turning on the back-to-results button and hiding the
	/// pause and next-turn buttons, and then destroys this popup.
	/// </summary>
	public void OnViewMapButton()
	{
		MainGameWnd.UnhideMainCam();
		MainGameWnd.g_MainGameWnd.m_backToResultsButton.gameObject.SetActive(true);
		MainGameWnd.g_MainGameWnd.m_pauseSimulationButton.gameObject.SetActive(false);
		MainGameWnd.g_MainGameWnd.m_nextTurnButton.gameObject.SetActive(false);

		Destroy(this.gameObject);
		g_bIsVisible = false;
	}

	/// <summary>
	/// Ends the game and loads the title scene; this popup is dropped with the old scene.
	/// </summary>
	public void OnMainMenuButton()
	{
		g_bIsVisible = false;

		Game.g_game.EndGame();
		SceneManager.LoadScene("TitleScene");
	}
	#endregion

	/// <summary>
	/// Every win or loss choice in here compares the electoral majority party with the player's
	/// party; the popular vote only picks the summary text and one achievement.
	/// </summary>
	private void FillResultsInternal()
	{
		int playerId = World.g_World.GetCurrentPlayerID();
		int opponentId = World.g_World.GetCurrentOpponentID();

		CPlayerInfo player = World.g_World.GetPlayer(playerId);
		CPlayerInfo opponent = World.g_World.GetPlayer(opponentId);

		int playerParty = player.GetPoliticalParty();

		PollingData electoralPollResult = new PollingData();
		PollingData popularPollResult = new PollingData();
		// The two PollingData objects are filled in place with the electoral and popular results.
		World.g_World.GetElectionData(electoralPollResult, popularPollResult, false);

		int electoralWinningParty = electoralPollResult.GetMajorityParty();

		// Stats and achievements are granted only for an electoral win outside simulation mode.
		if (electoralWinningParty == playerParty && !Game.g_game.isSimulationMode)
		{
			MPAdapter.GetInstance().IncrementStat(NetStats.Enum.WINS, 1);
			if (electoralWinningParty == (int)PartyCategories.PARTY_REPUBLICAN)
			{
				MPAdapter.GetInstance().UnlockAchievement(Achievements.Enum.REPUBLICAN_VICTORY);
			}

			if (electoralWinningParty == (int)PartyCategories.PARTY_DEMOCRATIC)
			{
				MPAdapter.GetInstance().UnlockAchievement(Achievements.Enum.DEMOCRATIC_VICTORY);
			}

			if (popularPollResult.GetMajorityParty() != playerParty)
			{
				MPAdapter.GetInstance().UnlockAchievement(Achievements.Enum.WINBUTLOSEPOPULARVOTE);
			}

			if (player.GetCandidate().m_isCustom)
			{
				MPAdapter.GetInstance().UnlockAchievement(Achievements.Enum.CUSTOMCANDIDATE_VICTORY);
			}

			// The opposing party is taken as index 1 - winner, so parties are indexed 0 and 1; for
			// example, if party 0 wins and party 1 has 0 electoral votes, the sweep achievement
			// unlocks.
			if (electoralPollResult[1 - electoralWinningParty] == 0.0f)
			{
				MPAdapter.GetInstance().UnlockAchievement(Achievements.Enum.CLEANSWEEP);
			}

			// Uses the local clock, so the win must happen on 8 November on the player's machine.
			DateTime time = DateTime.Now;
			if (time.Day == 8 && time.Month == 11)
			{
				MPAdapter.GetInstance().UnlockAchievement(Achievements.Enum.ELECTION_DAY_WIN);
			}
		}

		// fill the data

		// the headline 
		if (m_headerText)
		{
			// The headline and the line under it pick a win or lose key and fill the candidate's
			// tags into the localized text.
			string headerTextKey = (electoralWinningParty == playerParty) ? "Headline_Election_Win" : "Headline_Election_Lose";
			string headerText = Localization.GetString("NewspaperWnd", headerTextKey);

			List<TextTagReplacement> replacements = TextTagReplacer.GetStandardReplacements(player.GetCandidate());
			headerText = TextTagReplacer.ReplaceTags(headerText, replacements);

			m_headerText.text = headerText;
		}

		// line under
		if (m_headerSubText != null)
		{
			string subHeaderTextKey = (electoralWinningParty == playerParty) ? "Story_Election_Win" : "Story_Election_Lose";
			string subHeaderText = Localization.GetString("NewspaperWnd", subHeaderTextKey);

			List<TextTagReplacement> replacements = TextTagReplacer.GetStandardReplacements(player.GetCandidate());
			subHeaderText = TextTagReplacer.ReplaceTags(subHeaderText, replacements);

			m_headerSubText.text = subHeaderText;
		}

		// and the 'flavor' text
		if (m_resultsFlavorListbox != null)
		{
			bool electoralWin = (electoralWinningParty == playerParty);
			bool popularWin = (popularPollResult.GetMajorityParty() == playerParty);

			string mainText = "";
			string ideologyText = "";
			string moneyText = "";

			CCandidateInfo playerCandidate = player.GetCandidate();
			CCandidateInfo opponentCandidate = opponent.GetCandidate();
			// Money and ideology spending each fall into more, less or equal against the opponent;
			// a tie picks the Same key.
			bool playerSpentMoreMoney = player.GetMoneySpent() > opponent.GetMoneySpent();
			bool playerSpentLessMoney = player.GetMoneySpent() < opponent.GetMoneySpent();
			bool playerSpentMoreIdeology = player.GetIdeologyPointsSpent() > opponent.GetIdeologyPointsSpent();
			bool playerSpentLessIdeology = player.GetIdeologyPointsSpent() < opponent.GetIdeologyPointsSpent();

			// Each summary key joins the Winner or Loser prefix with the spending comparison; for
			// example, an electoral win with less money spent gives WinnerLessMoney.
			if (electoralWin)
			{
				if (popularWin)
				{
					mainText = "WinEWinP";
				}
				else
				{
					mainText = "WinELoseP";
				}

				if (playerSpentMoreMoney)
				{
					moneyText = "WinnerMoreMoney";
				}
				else if (playerSpentLessMoney)
				{
					moneyText = "WinnerLessMoney";
				}
				else
				{
					moneyText = "WinnerSameMoney";
				}

				if (playerSpentMoreIdeology)
				{
					ideologyText = "WinnerMoreIdeology";
				}
				else if (playerSpentLessIdeology)
				{
					ideologyText = "WinnerLessIdeology";
				}
				else
				{
					ideologyText = "WinnerSameIdeology";
				}
			}
			else
			{
				if (popularWin)
				{
					mainText = "LoseEWinP";
				}
				else
				{
					mainText = "LoseELoseP";
				}

				if (playerSpentMoreMoney)
				{
					moneyText = "LoserMoreMoney";
				}
				else if (playerSpentLessMoney)
				{
					moneyText = "LoserLessMoney";
				}
				else
				{
					moneyText = "LoserSameMoney";
				}

				if (playerSpentMoreIdeology)
				{
					ideologyText = "LoserMoreIdeology";
				}
				else if (playerSpentLessIdeology)
				{
					ideologyText = "LoserLessIdeology";
				}
				else
				{
					ideologyText = "LoserSameIdeology";
				}
			}

			List<string> endGameTexts = new List<string>();
			List<TextTagReplacement> replacements = TextTagReplacer.GetStandardReplacements(playerCandidate);
			// The opponent's tags are added to the player's standard ones so summary texts can
			// name both candidates.
			replacements.AddRange(TextTagReplacer.GetOpponentReplacements(opponentCandidate));

			// The listbox gets three entries in a fixed order: outcome, ideology, then money.
			endGameTexts.Add(TextTagReplacer.ReplaceTags(Localization.GetString("EndGameSummary", mainText), replacements));
			endGameTexts.Add(TextTagReplacer.ReplaceTags(Localization.GetString("EndGameSummary", ideologyText), replacements));
			endGameTexts.Add(TextTagReplacer.ReplaceTags(Localization.GetString("EndGameSummary", moneyText), replacements));

			m_resultsFlavorListbox.ClearList();

			for (int i = 0; i < endGameTexts.Count; ++i)
			{
				// Each entry's callback copies its m_userData string into the entry's Text.
				m_resultsFlavorListbox.AppendEntry(endGameTexts[i], (index, entryObj) =>
				{
					if (entryObj != null)
					{
						ListboxEntry entryComp = entryObj.GetComponent<ListboxEntry>();
						Text text = entryObj.GetComponent<Text>();
						if (entryComp != null && text != null)
						{
							string result = (string)entryComp.m_userData;

							text.text = result;
						}
					}
				});
			}
		}

		// the rest
		if (m_electoralVotesValue != null)
		{
			// The player's electoral votes are shown with no decimals.
			m_electoralVotesValue.text = electoralPollResult[playerParty].ToString("0");
		}

		if (m_popularVoteValue != null)
		{
			// The popular vote is cut to a whole number before being multiplied by 1000, so 1234.7
			// becomes 1,234,000.
			m_popularVoteValue.text = Helpers.FormatLargeNumber((int)popularPollResult[playerParty] * 1000, true);
		}

		if (m_difficultyValue != null)
		{
			// The difficulty number is cast to the enum, and its name is used as the localization
			// key.
			DifficultyLevels difficulty = (DifficultyLevels)World.g_World.GetDifficulty();
			m_difficultyValue.text = Localization.GetString("CandidateSelectWnd", difficulty.ToString());
		}

		if (m_scoreValue != null)
		{
			int playerScore = World.g_World.GetPlayerScore(playerId, false);
			m_scoreValue.text = string.Format("{0:n0}", playerScore);
		}

		// Any children left under the locator are destroyed first, so the new bobblehead does not
		// stack on an old one.
		GameObject locatorObj = GameObject.Find("Loc_EndGameStage_Candidate");
		foreach (Transform child in locatorObj.transform)
		{
			Destroy(child.gameObject);
		}

		GameObject bobbleObj = BobbleheadHelper.GetOrBuildBobblehead(player.GetCandidate(), locatorObj.transform);
		if (bobbleObj != null)
		{
			// The bobblehead is scaled ten times and centered on the locator.
			bobbleObj.transform.localScale = Vector3.one * 10;
			bobbleObj.transform.localPosition = Vector3.zero;

			LookAtCamera[] lookatcams = bobbleObj.GetComponentsInChildren<LookAtCamera>();
			foreach (LookAtCamera cam in lookatcams)
			{
				// Every LookAtCamera on the bobblehead gets the same mood, happy on an electoral
				// win and sad on a loss.
				if (electoralWinningParty == playerParty)
				{
					cam.SetIsHappy();
				}
				else
				{
					cam.SetIsSad();
				}
			}
		}

		// running mate

		if (player.GetRunningMate() != null)
		{
			locatorObj = GameObject.Find("Loc_EndGameStage_RunningMate");
			foreach (Transform child in locatorObj.transform)
			{
				Destroy(child.gameObject);
			}

			bobbleObj = BobbleheadHelper.GetOrBuildBobblehead(player.GetRunningMate(), locatorObj.transform);
			if (bobbleObj != null)
			{
				bobbleObj.transform.localScale = Vector3.one * 10;
				bobbleObj.transform.localPosition = Vector3.zero;

				LookAtCamera[] lookatcams = bobbleObj.GetComponentsInChildren<LookAtCamera>();
				foreach (LookAtCamera cam in lookatcams)
				{
					if (electoralWinningParty == playerParty)
					{
						cam.SetIsHappy();
					}
					else
					{
						cam.SetIsSad();
					}
				}
			}
		}

		// enable / disable post effects
		if (electoralWinningParty != playerParty)
		{
			// disable victory fx
			GameObject fxVictory = GameObject.Find("EndGameResultsStage_PostProcess_Victory");
			if (fxVictory != null)
			{
				fxVictory.SetActive(false);
			}
		}
		else
		{
			GameObject fxLose = GameObject.Find("EndGameResultsStage_PostProcess_Loss");
			if (fxLose != null)
			{
				fxLose.SetActive(false);
			}
		}
	}

	public static bool IsVisible()
	{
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
