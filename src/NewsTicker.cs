using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Horizontal news ticker: items scroll left at a fixed speed, are destroyed once fully past the
/// left edge, and random headlines are added at most twice per week.
/// </summary>
public class NewsTicker : MonoBehaviour
{
	/// <summary>
	/// A second instance leaves this reference pointing at the first one.
	/// </summary>
	public static NewsTicker Instance = null;

	private float speed = 100.0f;
    private float randomNewsCountdown = 10.0f;


    public GameObject scrollingTextPrefab;
	public List<GameObject> scrollingTextObjects;

	private float rightXBound;
	private float leftXBound;
	private int numShownThisWeek = 0;
	private int numToKeepOnClear = 0;


    private void Awake()
    {
        if (Instance != null)
        {
            return;
        }

        Instance = this;
    }

    // Use this for initialization
    void Start ()
	{
		RectTransform tf = this.GetComponent<RectTransform>();
		rightXBound = tf.rect.xMax;
		leftXBound = tf.rect.xMin;
    }
	
	// Update is called once per frame
	void Update ()
	{
		// The list is kept in spawn order, so items further right come later; the loop stops at
		// the first item still past the right edge, and items behind it are not moved this frame.
		for (int i = 0; i < scrollingTextObjects.Count; i++)
		{
			GameObject textObj = scrollingTextObjects[i];
            RectTransform rt = textObj.GetComponent<RectTransform>();

            textObj.transform.localPosition += Vector3.left * Time.deltaTime * speed;
                

			// Right edge of the item: its local x plus its width, so it only counts as gone once
			// its whole text has left the panel.
			float rightBoundSide = rt.rect.width + rt.localPosition.x;
           
			if (rightBoundSide < leftXBound)
			{
				// Removing by index and stepping i back keeps the next item from being skipped.
				Destroy(textObj);
				scrollingTextObjects.RemoveAt(i);
				i--;
			}
			else if (rightBoundSide > rightXBound)
			{
				// An item still beyond the right bound waits for the one ahead to clear before it
				// starts moving.
				break;
			}
		}

        // radomly generate news items
        if (numShownThisWeek < 2)
        {
            // have to stagger these since they are all in one week and the checks are not spread out over the week
            CPlayerInfo player = World.g_World.GetCurrentPlayer();
            CPlayerInfo opponent = World.g_World.GetCurrentOpponent();

            if (player != null && opponent != null)
            {
                // Random news only runs once someone has spent stamina this week.
                if (player.GetMaxStamina() != player.GetCurrentStamina() || opponent.GetMaxStamina() != opponent.GetCurrentStamina())
                {
                    // do not check until there is extra stamina to spend and a candidate is set
                    if (scrollingTextObjects.Count < 2)
                    {
                        // The countdown pauses while two or more items are on the ticker.
                        this.randomNewsCountdown -= Time.deltaTime;

                        if (randomNewsCountdown <= 0.0f)
                        {
                            string text = GetRandomFunnyNewsItem();
                            // AddToTicker resets the countdown to one second, so the second
                            // headline of the week follows about a second after the first.
                            AddToTicker(text);
                            numShownThisWeek++;
                        }
                    }
                }
            }
        }
    }

	/// <summary>
	/// Called at a week change: resets the weekly headline count and discards items that have not
	/// yet entered the visible area, beyond numToKeepOnClear of them (zero, so all such items go).
	/// </summary>
	public void ClearTicker()
	{
		numShownThisWeek = 0;

		int numKept = 0;

		for (int i = 0; i < scrollingTextObjects.Count; i++)
		{
			var obj = scrollingTextObjects[i];
			var tf = obj.GetComponent<RectTransform>();
			if (tf.localPosition.x >= rightXBound)
			{
				if (numKept >= numToKeepOnClear)
				{
					Destroy(obj);
					scrollingTextObjects.RemoveAt(i);
					i--;
				}
				else
				{
					numKept++;
				}
			}
		}
	}

	public void AddToTicker(string message)
	{
		// Tabs on both sides put a gap between consecutive headlines.
		string padding = "\t\t\t";

		GameObject newText = UnityEngine.Object.Instantiate<GameObject>(scrollingTextPrefab);
		scrollingTextObjects.Add(newText);
		newText.SetActive(true);

		Text textBox = newText.GetComponentInChildren<Text>();
		textBox.text = padding + message + padding;

		RectTransform tf = textBox.GetComponent<RectTransform>();
		tf.SetParent(transform);
		tf.localScale = Vector3.one;

		// Forces the layout so the rect width is current before the item is placed and measured by
		// Update.
		tf.ForceUpdateRectTransforms();

		// New items start at the right bound, just outside the visible area.
		tf.localPosition = new Vector3(rightXBound, 0.0f, tf.position.z);

		randomNewsCountdown = 1.0f;
	}

	

	/// <summary>
	/// Builds one headline from a random item whose requirements hold, filling its tags for a
	/// random valid candidate order; returns an empty string if no item qualifies.
	/// </summary>
	private string GetRandomFunnyNewsItem()
	{
		string message = "";

		// figure out who is winning and losing in polling and if either of them meets requirements for a funny news item
		CPlayerInfo player = World.g_World.GetCurrentPlayer();
		CPlayerInfo opponent = World.g_World.GetCurrentOpponent();

		PollingData electionData = new PollingData();
		PollingData popularData = new PollingData();

		World.g_World.GetElectionData(electionData, popularData, true);

		// get all matching news item possibilities and which order of candidates to put them in
		WeeklyFunnyNewsList allNews = DataManager.GetWeeklyFunnyNewsList();

		Dictionary<WeeklyFunnyNews, List<CCandidateInfo[]>> possibleNews = new Dictionary<WeeklyFunnyNews, List<CCandidateInfo[]>>();

		foreach (var news in allNews.m_newsItems)
		{
			List<CCandidateInfo[]> candidateOrder = new List<CCandidateInfo[]>();

			if (FunnyNewsMeetsRequirements(news, player, opponent, electionData, popularData, ref candidateOrder))
			{
				possibleNews.Add(news, candidateOrder);
			}
		}

		if (possibleNews.Count > 0)
		{
			// randomly pick one of the possible news item options
			int chosenIndex = Random.Range(0, possibleNews.Count);

			List<WeeklyFunnyNews> possibleNewsKeys = new List<WeeklyFunnyNews>();
			// Dictionary keys are copied to a list so the random index can select one.
			possibleNewsKeys.AddRange(possibleNews.Keys);

			WeeklyFunnyNews chosenNewsObject = possibleNewsKeys[chosenIndex];

			// randomly pick one of the possible strings
			int chosenStringOption = Random.Range(0, chosenNewsObject.m_stringOptions.Length);

			Debug.Log("chosen news option: " + chosenNewsObject.m_internalName);

			// pick a set of candidiates for the tags
			List<CCandidateInfo[]> chosenSetOfCandidates = possibleNews[chosenNewsObject];

			int randomSet = Random.Range(0, chosenSetOfCandidates.Count);

			// Index 0 is the candidate the headline is about, index 1 their opponent.
			var replacementTags = TextTagReplacer.GetStandardReplacements(chosenSetOfCandidates[randomSet][0]);// first set are the candidates the tags are for
			replacementTags.AddRange(TextTagReplacer.GetOpponentReplacements(chosenSetOfCandidates[randomSet][1]));

			// spit out the final string result
			message = TextTagReplacer.ReplaceTags(chosenNewsObject.m_stringOptions[chosenStringOption], replacementTags);// return that, also pass the candidate objects that need to be used for the tags
		}


		return message;
	}

	/// <summary>
	/// Checks every requirement of a news item; all must hold. Each passing requirement marks which
	/// candidates it held for, and each marked candidate adds one ordering to candidateOrder. Flags
	/// are never cleared, so a candidate marked by an earlier requirement stays valid.
	/// </summary>
	private bool FunnyNewsMeetsRequirements(WeeklyFunnyNews newsItem, CPlayerInfo player, CPlayerInfo opponent, PollingData election, PollingData popular, ref List<CCandidateInfo[]> candidateOrder)
	{
		// determine if requirements are met for each candidate and count if requirements are met for both
        CCandidateInfo playerCandidate = player.GetCandidate();
        CCandidateInfo opponentCandidate = opponent.GetCandidate();

        bool metReqs = true;

		bool playerCandidateValid = false;
		bool opponentCandidateValid = false;

		// if no requirements are specified this is always chosen
		if (newsItem.m_requirements == null || newsItem.m_requirements.Length == 0)
		{
			// randomize which candidate gets chosen
			playerCandidateValid = Random.Range(0, 2) > 0;
			opponentCandidateValid = !playerCandidateValid;
		}
		else
		{
			foreach (var req in newsItem.m_requirements)
			{
				switch (req.m_type)
				{
					case WeeklyFunnyRequirementType.weeksRemaining:
					{
						// m_stringValue must be non-empty here; any first letter other than 'g'
						// means "less or equal".
						bool greater = req.m_stringValue[0] == 'g';// check if g for greater or l for less
						// Example: goal 20, current week 15, m_numberValue 3 gives 5 > 3, which
						// holds for 'g'.
						if ((World.g_World.GetWeekGoal() - World.g_World.GetCurrentWeek() > req.m_numberValue) == greater)
						{
							// weeks left is > or < the requirements
							playerCandidateValid = true;
							opponentCandidateValid = true;
						}
						else
						{
							metReqs = false;
						}
						
						break;
					}
					case WeeklyFunnyRequirementType.isWinningElectoral:
					case WeeklyFunnyRequirementType.isLosingElectoral:
					case WeeklyFunnyRequirementType.isWinningPopular:
					case WeeklyFunnyRequirementType.isLosingPopular:
					{
						// reversed is for if the requirement is for them to be losing
						bool reversed = true;
						PollingData which = election;
						if (req.m_type == WeeklyFunnyRequirementType.isWinningPopular || req.m_type == WeeklyFunnyRequirementType.isLosingPopular)
						{
							which = popular;
						}

						if (req.m_type == WeeklyFunnyRequirementType.isLosingElectoral || req.m_type == WeeklyFunnyRequirementType.isLosingPopular)
						{
							reversed = false;
						}

						// The player is checked first; the opponent is only tried when the player
						// does not match, so both are never marked here.
						if (IsCandidateAndWinningPoll(playerCandidate, req.m_stringValue, which, out bool isWinning) && isWinning == reversed)
						{
							playerCandidateValid = true;
						}
						else if (IsCandidateAndWinningPoll(opponentCandidate, req.m_stringValue, which, out bool isWinning2) && isWinning2 == reversed)
						{
							opponentCandidateValid = true;
						}
						else
						{
							metReqs = false;
						}

						break;
					}



                    case WeeklyFunnyRequirementType.fundsLeft:
                    case WeeklyFunnyRequirementType.fundsSpent:
                    {
						// see if the candidate has really high or really low amounts of funds left or has spent a lot of funds or not spent any

						bool validForSomeone = false;

						bool greater = req.m_stringValue[0] == 'g';// check if g for greater or l for less

						for (int i = 0; i < 2; i++)
						{
							bool isPlayer = i == 0;

							int money = isPlayer ? player.GetMoney() : opponent.GetMoney();

							if (req.m_type == WeeklyFunnyRequirementType.fundsSpent)
							{
								money = isPlayer ? player.GetMoneySpent() : opponent.GetMoneySpent();
							}

							// Both candidates are tested, so both can be marked valid.
							if ((money > req.m_numberValue) == greater)
							{
								if (i == 0)
								{
									playerCandidateValid = true;
								}
								else
								{
									opponentCandidateValid = true;
								}
								validForSomeone = true;
							}
						}

						if (!validForSomeone)
						{
							metReqs = false;
						}
						break;
					}



                    case WeeklyFunnyRequirementType.ideologySpent:
                    {
                        bool greater = req.m_stringValue[0] == 'g';// check if g for greater or l for less

                        bool validForSomeone = false;

                        for (int i = 0; i < 2; i++)
                        {
                            bool isPlayer = i == 0;

                            int ideologySpent = isPlayer ? player.GetIdeologyPointsSpent() : opponent.GetIdeologyPointsSpent();
                            
                            if ((ideologySpent > req.m_numberValue) == greater)
                            {
                                if (i == 0)
                                {
                                    playerCandidateValid = true;
                                }
                                else
                                {
                                    opponentCandidateValid = true;
                                }
                                validForSomeone = true;
                            }
                        }

                        if (!validForSomeone)
                        {
                            metReqs = false;
                        }
                        break;
                    }


					case WeeklyFunnyRequirementType.isInState:
					{
						bool validForSomeone = false;
						// see if any candidate is in the specified state
						if (World.g_World.GetStatePlayerIsIn(World.g_World.GetCurrentPlayerID()).GetShortName() == req.m_stringValue)
						{
							playerCandidateValid = true;
							validForSomeone = true;
						}

						if (World.g_World.GetStatePlayerIsIn(World.g_World.GetCurrentOpponentID()).GetShortName() == req.m_stringValue)
						{
							opponentCandidateValid = true;
							validForSomeone = true;
						}

						if (!validForSomeone)
						{
							metReqs = false;
						}

						break;
					}
				}

				// if no candidate is valid skip to the next news item
				if (!metReqs)
				{
					break;
				}
			}
		}
		

		if (playerCandidateValid)
		{
			candidateOrder.Add(new CCandidateInfo[2] { playerCandidate, opponentCandidate });
		}

		if (opponentCandidateValid)
		{
			candidateOrder.Add(new CCandidateInfo[2] { opponentCandidate, playerCandidate });
		}


		return metReqs;
	}

	/// <summary>
	/// An empty name matches any candidate. Winning means the poll's majority party is the
	/// candidate's party.
	/// </summary>
	private bool IsCandidateAndWinningPoll(CCandidateInfo candidate, string candidateName, PollingData data, out bool isWinning)
	{
		if (string.IsNullOrEmpty(candidateName) || candidate.m_internalName == candidateName)
		{
			isWinning = data.GetMajorityParty() == candidate.m_politicalParty;
			return true;
		}

		isWinning = false;
		return false;
	}
}
