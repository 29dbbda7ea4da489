/*
 * Runs a computer-controlled player as a Unity component. Start launches a coroutine loop that
 * plays one AI turn per game week until the world reports the game is over. Each turn waits for
 * the candidate piece and the new-game screen. It then loops: reposition one activist, travel the
 * candidate to a scored state, pick a weighted random action, and send it as a request through
 * Game.g_game. The state-scoring helpers combine polling, party shares, enthusiasm, electoral
 * votes and HQ levels from CMap and World with Random.Range draws. SetPlayer must be called before
 * Start, because the first turn reads the player through GetPlayer as soon as Start runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using NET_MESSAGE_TYPES = GAMEMSG;

public class CompPlayer : MonoBehaviour {
    public float            betweenActionDelay = .5f;
    /// <summary>
    /// Only written by SetPlayerID and read by GetPlayerIDN; the turn logic identifies the player
    /// through pPlayer.GetID() instead.
    /// </summary>
    public int              m_playerIDNum;
    private CPlayerInfo     m_playerInfo;
    /// <summary>
    /// TakeAITurn overwrites this with the world difficulty at the start of every turn, so a value
    /// set through SetLevel lasts only until the next turn begins.
    /// </summary>
    public int              m_iDifficultyLevel = AI_STANDARD; //2
    private CPMGamePiece    m_aiCandidatePiece;
    public bool             m_bTurnComplete;
    /// <summary>
    /// UID of the activist moved by the second pass of AIManageActivists; that pass skips this
    /// activist, so the same one is not chosen on two consecutive steps.
    /// </summary>
    public string           strLastMovedActivist = "";
    private float           timeSinceLastAction;
    /// <summary>
    /// Reset to 0 at the start of each turn and incremented on every candidate trip;
    /// GetStateValueForPlayer multiplies its town hall bonus by this count plus one.
    /// </summary>
    public int              numberOfMovesThisTurn;

    /// <summary>
    /// Difficulty ranks in increasing order; the code compares m_iDifficultyLevel numerically
    /// against thresholds rather than testing these names.
    /// </summary>
    public const int        AI_NOVICE = 0;
    public const int        AI_EASY = 1;
    public const int        AI_STANDARD = 2;
    public const int        AI_EXPERIENCED = 3;
    public const int        AI_EXPERT = 4;
    public const int        AI_LOTSOFPAIN = 5;
    public const int        AI_EXTREMEPAIN = 6;

    // Define the different kind of actions an AI can perform in a turn
    public const int        AI_ACTION_MOVE = 0;
    public const int        AI_ACTION_MAKEAD = 1;
    public const int        AI_ACTION_BUILDHQ = 2;
    public const int        AI_ACTION_SPEECH = 3;
    public const int        AI_ACTION_FUNDRAISE = 4;
    public const int        AI_ACTION_FINDESTINATION = 5;
    public const int        AI_ACTION_DECIDEACTION = 6;
    public const int        AI_ACTION_BANK = 7;
    public const int        AI_ACTION_GETENDORSEMENT = 8;
    public const int        AI_ACTION_BUILDCONSULTINGOFFICE = 9;
    /// <summary>
    /// Besides naming an action, TakeAITurn uses this value 10 as the exclusive upper bound of a
    /// random draw that decides extra ideology purchases.
    /// </summary>
    public const int        AI_ACTION_BUILDOUTREACHCENTER = 10;
    public const int        AI_ACTION_MOVEOPERATIVE = 11;
    public const int        AI_ACTION_GETOPERATIVE = 12;   
    public const int        AI_ACTION_ENDTURN = 13;


    /// <summary>
    /// The turn loop starts here and runs for the lifetime of the component, so the player record
    /// has to be assigned before this point.
    /// </summary>
    private void Start() {
        StartCoroutine(AITurnWaiter());
    }

    /// <summary>
    /// Records the week, runs one full turn, then blocks until the week number moves past the
    /// recorded one, so at most one AI turn is played per week; m_gameIsOver is only checked after
    /// that wait.
    /// </summary>
    public IEnumerator AITurnWaiter() {
        int currentWeek = -1;
        do {
            currentWeek = World.g_World.GetCurrentWeek();
            yield return StartCoroutine(this.TakeAITurn(this.GetPlayer()));
            // Polled every frame; a second turn cannot begin until the world's week number is
            // greater than the week read before the last turn started.
            yield return new WaitUntil(() => {
                return currentWeek < World.g_World.GetCurrentWeek();
            });
        }
        while(!World.g_World.m_gameIsOver);
    }
    /// <summary>
    /// Plays one week for the given player. Setup waits for the game to be ready and grants
    /// difficulty-scaled money. Each loop step then moves an activist, travels the candidate,
    /// chooses an action by a random draw whose range widens as the campaign goes on, and executes
    /// it if stamina allows. The loop ends when the candidate is already in the chosen state or
    /// stamina ran out, and then the turn is handed back with RequestWeek.
    /// </summary>
    public IEnumerator TakeAITurn(CPlayerInfo pPlayer){
        bool exitFlag = false;
        int actionToPerform = AI_ACTION_DECIDEACTION;
        int moneyOnHand;
        int staminaOnHand;
        int currentWeek;
        // Re-read every turn, so a difficulty change in the world takes effect at the next turn.
        m_iDifficultyLevel = World.g_World.GetDifficulty();
        numberOfMovesThisTurn = 0;
        
        yield return new WaitForSeconds(1.0f);
        // The candidate piece may not exist yet when the game starts; everything below
        // dereferences it, so the turn holds here until the piece manager returns it.
        yield return new WaitUntil(() => {
                return CPMGamePieceManager.g_GameObjectManager.GetPieceByUID(pPlayer.GetCandidatePieceUID()) != null;
        });
        yield return new WaitUntil(() => {
            return !NewGameScreenController.g_isVisible;
        });

        CCandidateInfo candidateData = pPlayer.GetCandidate();

        CPMGamePiece candiatePiece = CPMGamePieceManager.g_GameObjectManager.GetPieceByUID(pPlayer.GetCandidatePieceUID());
        // Per-turn money bonus of difficulty*200 plus (int)(difficulty^1.5 * 1.2); for difficulty
        // 4 that is 800 + (int)(8 * 1.2) = 800 + 9 = 809, and novice gets nothing.
        pPlayer.AdjustMoney(m_iDifficultyLevel * 200);

        pPlayer.AdjustMoney((int)(Mathf.Pow(m_iDifficultyLevel, 1.5f) * 1.2));

        int minimumEV = World.g_World.GetMinimumElectoralVote();
        int averageEV = Mathf.RoundToInt(World.g_World.GetAverageElectoralVote() * 1.3f);

        // Novice players never buy ideology at the start of a turn; other levels try one purchase
        // before the action loop.
        if (m_iDifficultyLevel > 0) {
            AIBuyIdeology(pPlayer);
        }

        // Each pass is one step of the turn. exitFlag is set when the candidate's best state is
        // the one it already occupies, or when the stamina read at the top of the pass was zero or
        // less.
        while(!exitFlag){
            
            // The pause check comes both before and after the half-second delay, so a pause that
            // starts during the delay still holds the step.
            yield return new WaitUntil(() => {
                return !World.g_World.m_bIsPaused;
            });
            yield return new WaitForSeconds(0.5f);
            yield return new WaitUntil(() => {
                return !World.g_World.m_bIsPaused;
            });

            staminaOnHand = pPlayer.GetCurrentStamina();
            moneyOnHand = pPlayer.GetMoney();
            currentWeek = Game.g_game.GetCurrentTurn();
            // The week used by the action thresholds below is the world's week number.
            currentWeek = World.g_World.GetCurrentWeek();

            // At most one activist is sent or moved per step (see AIManageActivists).
            AIManageActivists(pPlayer);
            
            // Random.Range(2, 10) yields 2..9, so an extra purchase happens with probability
            // (difficulty - 2) / 8. For example, difficulty 4 passes on draws 2 and 3, a 25%
            // chance. Difficulty 2 or lower never passes.
            if(UnityEngine.Random.Range(2, AI_ACTION_BUILDOUTREACHCENTER) < World.g_World.GetDifficulty()){
                AIBuyIdeology(pPlayer);
            }
            int targetState = 0;
            // Uses the money snapshot from the top of the step: below 1000 the candidate heads for
            // the best fundraising state, otherwise for the best campaign state.
            if (moneyOnHand < 1000)
            {
                targetState = AIFindTargetStateToFundRaiseIn(pPlayer);
            }
            else 
            {
                targetState = AIFindTargetStateToCampaignIn(pPlayer);
            }
            
            // When the best state is the current one, the exit flag is set, but the candidate
            // still makes one more trip to a new random point inside that state, costing 1 stamina
            // and 25 money, and the move is counted.
            if (pPlayer.HasEnoughStamina(1, int.MaxValue)) 
            {
                if (targetState == pPlayer.GetCurrentState())
                {
                    exitFlag = true;
                }
                numberOfMovesThisTurn++;
                AICandidateTravel(pPlayer, targetState);
            }
            
            
            // The action below applies to the candidate's current state, so it must wait until the
            // travel animation ends; candiatePiece is the piece fetched before the loop.
            yield return new WaitUntil(() => {
                return !candiatePiece.IsMoving();
            });

            yield return new WaitUntil(() => {
                return !World.g_World.m_bIsPaused;
            });

            int selector;
 


            // The thresholds are given on a 41-week scale and converted by the helper; later weeks
            // use a larger selector, which opens the ad, HQ and operative bands below. Before week
            // 3, selector 4 gives a selection of 0..3, which can only produce an HQ build or a
            // speech.
            if(currentWeek < Helpers.GetActualWeekFromFortyOneWeekValue(3)){
                selector = 4;
            }
            else if (currentWeek < Helpers.GetActualWeekFromFortyOneWeekValue(6))
            {
                selector = 6;
            }
            else if (currentWeek < Helpers.GetActualWeekFromFortyOneWeekValue(9)){
                selector = 7;
            }
            else if (currentWeek < Helpers.GetActualWeekFromFortyOneWeekValue(15)){
                selector = 9;
            }
            else if (currentWeek < Helpers.GetActualWeekFromFortyOneWeekValue(20)){
                selector = 11;
            }
            else if (currentWeek < Helpers.GetActualWeekFromFortyOneWeekValue(30)){
                selector = 14;
            }
            else if (currentWeek < Helpers.GetActualWeekFromFortyOneWeekValue(35)){
                selector = 18;
            }
            else {
                selector = 25;
            }
            // A 1-in-15 chance widens the range by up to 19 more, which pushes extra weight onto
            // the final speech branch.
            if (Random.Range(0, 15) == 2)
                selector += Random.Range(0, 20);
            // Random.Range with ints excludes the upper bound, so selection runs from 0 to
            // selector - 1.
            int selection = Random.Range(0, selector);

            // Bands: 0-3 HQ, 4-9 speech, 10 operative, 11-13 ad, 14 HQ, 15-19 operative, 20-22 ad,
            // 23-25 operative, and anything higher is a speech. A band whose extra test fails
            // falls through to the next one. For example, 10 with money of 200 or less becomes an
            // ad, and 14 without a worthwhile HQ becomes an operative or an ad.
            actionToPerform = AI_ACTION_FINDESTINATION;
            if(selection < 4 && AIEvaluateForHeadquarters(pPlayer)){
                actionToPerform = AI_ACTION_BUILDHQ;
            }
            else if(selection < 10){
                actionToPerform = AI_ACTION_SPEECH;
            }
            else if(selection < 11 && pPlayer.GetMoney() > 200){
                actionToPerform = AI_ACTION_GETOPERATIVE; 
            }
            else if(selection < 14){
                actionToPerform = AI_ACTION_MAKEAD;
            }
            else if(selection < 15 && AIEvaluateForHeadquarters(pPlayer)){
                actionToPerform = AI_ACTION_BUILDHQ;
            }
            else if(selection < 20 && pPlayer.GetMoney() > 200){
                actionToPerform = AI_ACTION_GETOPERATIVE; 
            }
            else if(selection < 23){
                actionToPerform = AI_ACTION_MAKEAD;
            }
            else if (selection < 26 && pPlayer.GetMoney() > 200) {
                actionToPerform = AI_ACTION_GETOPERATIVE;
            }
            else{
                actionToPerform = AI_ACTION_SPEECH;
            }

            // Low money overrides whatever was chosen, so a poor AI spends its steps fundraising.
            if(moneyOnHand < 1000){
                actionToPerform = AI_ACTION_FUNDRAISE;
            }
            
            yield return new WaitForSeconds(0.5f);
            yield return new WaitUntil(() => {
                return !World.g_World.m_bIsPaused;
            });

            // Each action checks its own stamina cost before requesting: HQ 4, ad 4, speech 5,
            // fundraiser 3. Ads and operatives are skipped at novice level. The HQ request targets
            // the candidate's current state.
            switch(actionToPerform){
                case AI_ACTION_BUILDHQ:{
                    if(pPlayer.HasEnoughStamina(4, int.MaxValue)){
                        Game.g_game.RequestHQUpgrade(pPlayer.GetID(),
                            pPlayer.GetCurrentState(),
                            1
                        );
                    }
                }break;
                case AI_ACTION_MAKEAD:{
                    if(pPlayer.HasEnoughStamina(4, int.MaxValue) 
                        && m_iDifficultyLevel > 0){
                        AINewAd(pPlayer);
                    }
                }break;
                
                case AI_ACTION_SPEECH:{
                    if (pPlayer.HasEnoughStamina(5, int.MaxValue)){
                        AIMakeSpeech(pPlayer);
                    }
                }break;
                case AI_ACTION_FUNDRAISE: {
                    if(pPlayer.HasEnoughStamina(3, int.MaxValue)){
                        Game.g_game.RequestFundRaiser(pPlayer.GetID());
                    }
                }break;
                case AI_ACTION_GETOPERATIVE:{
                    if (m_iDifficultyLevel > 0)
                    {
                        AIHireOperatives(pPlayer);
                    }
                } break;
            }
            
            // This uses the stamina read at the top of this pass, so a step that spends the last
            // stamina is followed by one more pass, in which the stamina-gated calls fail, before
            // the loop exits.
            if(staminaOnHand <= 0)
                exitFlag = true;
        }

        // Ends this player's week; AITurnWaiter then waits for the week counter to advance.
        Game.g_game.RequestWeek(pPlayer.GetID());
        
    }
    /// <summary>
    /// Sends a move request for the candidate piece to a random point in the target state, costing
    /// 1 stamina and 25 money, if the player has at least 1 stamina. Returns false on every path,
    /// whether or not a request was sent.
    /// </summary>
    public bool AICandidateTravel(CPlayerInfo pPlayer, int ulState){
        if(pPlayer.HasEnoughStamina(1, int.MaxValue)){
            Vector3 vDestPoint = CMap.g_CMap.GetState(ulState).GetRandomPointInState();
            string strActor;
            GAMEMSG_ICONMOVEDATA IconMove = new GAMEMSG_ICONMOVEDATA();

            strActor = pPlayer.GetCandidatePieceUID();
            CPMGamePiece pie = CPMGamePieceManager.g_GameObjectManager.GetPieceByUID(strActor);

            MAP_ICON_DATA IconData = new MAP_ICON_DATA();
            IconData.strIconUID = strActor;
            // IconData carries the piece's current state, while lStateID below carries the
            // destination.
            IconData.iStateID = pie.m_iStateID;

            IconMove.iType = (int)NET_MESSAGE_TYPES.GS_MOVE_PIECE;
            IconMove.strUID = strActor;
            IconMove.IconData = IconData;
            IconMove.lStateID = ulState;
            IconMove.vDestPos = vDestPoint;
            IconMove.MoveSpeed = 0;
            IconMove.lStaminaCost = 1;
            IconMove.lMonetaryCost = 25;

            Game.g_game.RequestMove(IconMove);
                
        }
        return false;
    }
    /// <summary>
    /// Builds an ad in the candidate's current state. The issue is the one whose combined
    /// party-plus-independent polling magnitude, after a random boost, is largest, and the ad
    /// supports or opposes the issue by the sign of that polling. Also grants a small random cash
    /// bonus on high difficulties. Returns false without stamina 4 or a valid state, and otherwise
    /// returns the result of RequestNewAd.
    /// </summary>
    public bool AINewAd(CPlayerInfo pPlayer){
        int ownerID;
        int targetIDOfAd = 0;
        int playerOption = 0;
        int i;
        int playerBudget = 0;
        int playerExpenses = 0;
        int playerMoney;
        int goodOption = 0;

        ownerID = pPlayer.GetID();
        if(!pPlayer.HasEnoughStamina(4, int.MaxValue))
        {
            return false;
        }

        if(CMap.g_CMap.GetState(pPlayer.GetCurrentState()) == null)
        {
            return false;
        }
        // A draw of 0..9 plus difficulty and money increments; its only effect is the cash gift
        // below.
        int numberOfAdBonuses = UnityEngine.Random.Range(0, 10);
        int diff = m_iDifficultyLevel;
        if (diff > 3)
        {
            numberOfAdBonuses+=1;
        }
        if (diff > 4)
        {
            numberOfAdBonuses+=1;
        }
        if(diff > 5 && World.g_World.GetCurrentWeek() > Helpers.GetActualWeekFromFortyOneWeekValue(30)) {
            numberOfAdBonuses += 1;
        }
        if (diff > 6 && World.g_World.GetCurrentWeek() > Helpers.GetActualWeekFromFortyOneWeekValue(35))
        {
            numberOfAdBonuses += 1;
        }
        if (diff > 6) {
            numberOfAdBonuses += 1;
        }
        if (diff > 8) {
            numberOfAdBonuses += 1;
        }
        if (pPlayer.GetMoney() > 2000) {
            numberOfAdBonuses += 1;
        }
        
        // Example at difficulty 6 before week 30: increments of +1 (above 3) and +1 (above 4) mean
        // a base draw of 7 or more exceeds 8, and the player receives Random.Range(0, 110), or
        // 0..109 money.
        if (numberOfAdBonuses > 8 && diff > 5) {
            pPlayer.AdjustMoney(UnityEngine.Random.Range(0, 50 + 10*diff));
        }
        
        playerExpenses = pPlayer.GetCurExpenses();
        playerMoney = pPlayer.GetMoney();

        string strIssue;
        bool bInSupportOfIssue = false;
        int score;
        int bigValue = 0;
        int issueTargeted = 0;
        
        // Score per issue = |party polling + independent polling| + 0..39. For example, polling of
        // -12 with a draw of 30 scores 42; if that is the new maximum, the ad opposes the issue.
        // If no issue scores above 0, issue 0 is used and the target stays player 0.
        for(i = 0; i < CMap.g_CMap.GetNumIssues(); i++){
            strIssue = CMap.g_CMap.GetIssue(i).GetTag();
            PollingData averageIssueScore = new PollingData();
            CMap.g_CMap.GetState(pPlayer.GetCurrentState()).GetIssueScore(CMap.g_CMap.GetIssue(i).GetTag(), ref averageIssueScore);
            int matchingScore = Mathf.RoundToInt(averageIssueScore[pPlayer.GetPoliticalParty()] + averageIssueScore[(int)PoliticalParties.PARTY_INDEPENDENT]);
            score = Mathf.Abs(matchingScore) + UnityEngine.Random.Range(0, 40);
            if (Mathf.Abs(score) > bigValue)
            {
                bigValue = score;
                issueTargeted = i;
                if (matchingScore < 0) { 
                    bInSupportOfIssue = false;
                }
                else { 
                    bInSupportOfIssue = true;
                }

                targetIDOfAd = ownerID;
            }
        }
        
        AdSetupData AdData = new AdSetupData();
        AdData.strIssueTag = CMap.g_CMap.GetIssue(issueTargeted).GetTag();
        AdData.bInSupportOfIssue = bInSupportOfIssue == true ? true : false;
        // The ad names its own creator as the targeted player, and the enthusiasm bonus below is
        // looked up for that player's party.
        AdData.iPlayerTargeted = targetIDOfAd;
        AdData.iPlayerWhoCreated = ownerID;
        GAMEMSG_ADDATA AdDataMsg = new GAMEMSG_ADDATA();
        AdDataMsg.AdData = AdData;
        AdDataMsg.AdData.stateID = pPlayer.GetCurrentState();
        AdDataMsg.AdData.ideologyEnthusiasmBonus = World.g_World.GetIdeologyAdEnthusiasmBonus(AdData.strIssueTag, pPlayer.GetCurrentState(), World.g_World.GetPlayer(targetIDOfAd).GetPoliticalParty());
        // A fresh GUID string gives each request a distinct ad ID.
        AdDataMsg.ulAdID = System.Guid.NewGuid().ToString();
        return Game.g_game.RequestNewAd(AdDataMsg);
    }
    /// <summary>
    /// Gives a speech in the current state on one of its most important issues. The issue is drawn
    /// from the top of a list sorted for this state and party, and better AIs draw from fewer
    /// entries. The speech supports the issue when the player's own political score on it is zero
    /// or higher. Fails without stamina 5 or a valid state.
    /// </summary>
    public bool AIMakeSpeech(CPlayerInfo pPlayer){
        int ownerID = 0;
        int player2ID = 0;
        int val = 0;
        string strOutcome;

        ownerID = pPlayer.GetID();
        if(!pPlayer.HasEnoughStamina(5, int.MaxValue)){
            return false;
        }
        if(CMap.g_CMap.GetState(pPlayer.GetCurrentState()) == null){
            return false;
        }
        CState speechState = CMap.g_CMap.GetState(pPlayer.GetCurrentState());
        CIssueList topIssues = new CIssueList();
        int numberInTopIssues = 15;
        speechState.GetImportantIssues(PartyCategories.NUM_PARTY_CATEGORIES, ref topIssues, numberInTopIssues);
        IssueImportanceCompare compareData = new IssueImportanceCompare(speechState.GetStateID(), pPlayer.GetPoliticalParty());
        topIssues.m_issuesList.Sort(compareData);
        // The draw covers indexes 0 to 9 - difficulty. At difficulty 2 that is one of the top 8
        // issues; at difficulty 9 it is always the top one.
        int issueSelectionNumber = 1 + (9 - this.m_iDifficultyLevel);
        CIssue selectedIssue = topIssues.GetIssue(UnityEngine.Random.Range(0, issueSelectionNumber));
        float thisTopic = pPlayer.GetPoliticalScore(selectedIssue.GetTag());
        val = 1;
        player2ID = pPlayer.GetID();
        
        if(thisTopic < 0.0f)
            val = 0;
        
        strOutcome = selectedIssue.GetTag();
        return Game.g_game.RequestSpeech(ownerID, player2ID, (val == 1) ? true : false, strOutcome);
    }
    /// <summary>
    /// Returns the state with the highest GetStateValueForPlayer score. Ties keep the lower index,
    /// and state 0 is returned when no state scores above 0. Each call redraws the random parts of
    /// every score.
    /// </summary>
    public int AIFindTargetStateToCampaignIn(CPlayerInfo pPlayer){
        int bestScore = 0;
        int bestState = 0;
        int iNumStates;
        int curScore;
        int i;

        iNumStates = CMap.g_CMap.GetNumStates();
        
        for (i = 0; i < iNumStates; ++i) {
            curScore = GetStateValueForPlayer(pPlayer, i, m_iDifficultyLevel, numberOfMovesThisTurn);
            if (curScore > bestScore) {
                bestScore = curScore;
                bestState = i;
            }
        }
        return bestState;
    }
    /// <summary>
    /// Picks a state for an activist of the given type. Smear merchants return -1 when no opponent
    /// activist is found. Other types scan every state, and state 0 comes back when no state
    /// scores above 0.
    /// </summary>
    public int AIFindTargetStateForOperative(CPlayerInfo pPlayer, int ulOperative){
        CState tempState;
        int bestScore = 0;
        int bestState = 0;
        int iNumStates;
        int i;
        int piRed, piBlue, piAverageIdeology, iEnth;

        float electoralVoteFactor;
        int score;

        int minimumEV;
        int averageEV;
        int originalLine;
        
        
        // The opponent is taken as player 1 - own ID. The first opposing spin doctor, outreach or
        // intimidator in list order decides the state, whichever type appears first.
        if (ulOperative == (int)PA_TYPE.PA_SMEARMERCHANT) {
            List<CPoliticalActivist> listSmearMerchants = new List<CPoliticalActivist>();
            World.g_World.GetPlayerActivists(1 - pPlayer.GetID(), ref listSmearMerchants);
            for(i = 0; i < listSmearMerchants.Count; i++) {
                CPoliticalActivist smearMerchant = listSmearMerchants[i];
                if (smearMerchant.GetOwner() != pPlayer.GetID())
                {
                    if (smearMerchant.GetActivistType() == (int)PA_TYPE.PA_SPINDOCTOR) {
                        bestState = smearMerchant.GetState();
                        return bestState;
                    }
                    if (smearMerchant.GetActivistType() == (int)PA_TYPE.PA_OUTREACH ||
                        smearMerchant.GetActivistType() == (int)PA_TYPE.PA_INTIMIDATOR) {
                        bestState = smearMerchant.GetState();
                        return bestState;
                    }
                }
            }
            return -1;
        }

        iNumStates = CMap.g_CMap.GetNumStates();
        
        // Per-state score: a random base of 0 to 2*(votes+1) is zeroed, doubled, quartered or
        // multiplied by 1.8 according to party, polling lead, party shares, enthusiasm and week.
        // For example, a state with 10 electoral votes draws 0..22 before adjustments.
        for(i = 0; i < iNumStates; ++i){
            tempState = CMap.g_CMap.GetState(i);
            int iRightPartyPercentage = tempState.GetPartyPercentage(PartyCategories.PARTY_RIGHT);
            int leftP = tempState.GetPartyPercentage(PartyCategories.PARTY_LEFT);
            PollingData averageIssueScore = new PollingData();
            tempState.GetPollingData(ref averageIssueScore);
            piRed = Mathf.RoundToInt(averageIssueScore[(int)PoliticalParties.PARTY_RED]);
            piBlue = Mathf.RoundToInt(averageIssueScore[(int)PoliticalParties.PARTY_BLUE]);
            piAverageIdeology = Mathf.RoundToInt(averageIssueScore[(int)PoliticalParties.PARTY_INDEPENDENT]);
            iEnth = Mathf.RoundToInt(pPlayer.GetEnthusiasmInState(tempState.GetStateID()));
            minimumEV = 1 + tempState.GetElectoralVotes();
            originalLine = Random.Range(0, (2 * minimumEV) + 1);
            int difference = Mathf.Abs(piBlue - piRed);
            
            // After week 25, a state where the player's own party leads polling by over 5% and the
            // party shares also favour it scores 0.
            if (pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_RED && 
                piRed > 1.05 * piBlue &&
                iRightPartyPercentage > leftP && World.g_World.GetCurrentWeek() > Helpers.GetActualWeekFromFortyOneWeekValue(25)) {
                originalLine = 0;
            }
            if (pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_BLUE &&
                piBlue > 1.05 * piRed && 
                leftP > iRightPartyPercentage && World.g_World.GetCurrentWeek() > Helpers.GetActualWeekFromFortyOneWeekValue(25)) {
                originalLine = 0;
            }
            // With enthusiasm above 50, a state where the opponent leads polling and the party
            // shares favour the opponent by more than 3 points also scores 0.
            if (iEnth > 50 && pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_RED &&
                piBlue > (1.03 * piRed) && 
                iRightPartyPercentage + 3 < leftP) {
                originalLine = 0;
            }
            if (iEnth > 50 && pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_BLUE &&
                piRed > (1.05 * piBlue) &&
                iRightPartyPercentage > leftP + 3) {
                originalLine = 0;
            }
            if (iEnth > 50 && pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_RED &&
                piBlue > piRed && iRightPartyPercentage + 2 > leftP) {
                originalLine = Mathf.RoundToInt(originalLine * 2.0f);
            }
            // Late in the race (after week 35 on the 41-week scale), states polling within 3
            // points double.
            if (World.g_World.GetCurrentWeek() > Helpers.GetActualWeekFromFortyOneWeekValue(35)
                && Mathf.Abs(piBlue - piRed) < 3) {
                originalLine = Mathf.RoundToInt(originalLine * 2.0f);
            }
            if (iEnth > 50 && pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_BLUE &&
                piBlue < piRed && iRightPartyPercentage < leftP + 2) {
                originalLine = Mathf.RoundToInt(originalLine * 2.0f);
            }
            // States where the opponent leads polling by 25% and enthusiasm is above 70 keep a
            // quarter of their score.
            if (pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_BLUE && piRed > 1.25 * piBlue && iEnth > 70) {
                originalLine = Mathf.RoundToInt(originalLine * .25f);
            }
            if (pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_RED && piBlue > 1.25 * piRed && iEnth > 70) {
                originalLine = Mathf.RoundToInt(originalLine * .25f); 
            }            
            if (tempState.GetElectoralVotes() > 1.3 * World.g_World.GetAverageElectoralVote() 
                && pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_RED &&
                piBlue > piRed && iRightPartyPercentage > leftP) {
                originalLine = Mathf.RoundToInt(originalLine * 1.8f);
            }
            if (tempState.GetElectoralVotes() > 1.3 * World.g_World.GetAverageElectoralVote() 
                && pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_BLUE &&
                piBlue < piRed && iRightPartyPercentage < leftP) {
                originalLine = Mathf.RoundToInt(originalLine * 1.8f);
            }
            // Strict comparison, so ties keep the earlier state, and state 0 wins when every score
            // is 0.
            if (originalLine > bestScore) {
                bestScore = originalLine;
                bestState = i;
            }
        }
        return bestState;
    }
    /// <summary>
    /// Scores a state for candidate travel, higher meaning more attractive. The score starts from a
    /// random base scaled by electoral votes. Multipliers then favour contested, large,
    /// low-enthusiasm or HQ-free states and damp safe ones, event bonuses are added, and the result
    /// gets a final random spread and halving for the current state. It is also used for running
    /// mates through isRunningMate, which adds stronger multipliers and skips event bonuses.
    /// </summary>
    public static int GetStateValueForPlayer(CPlayerInfo pPlayer, int iStateID, int difficultyLevel, int numMovesThisTurn, bool isRunningMate = false){
        CState tempState = CMap.g_CMap.GetState(iStateID);
        int curAddition;
        int averageIdeologyScore;
        int highBound;
        
        int iRightPartyPercentage = tempState.GetPartyPercentage(PartyCategories.PARTY_RIGHT);
        int leftP = tempState.GetPartyPercentage(PartyCategories.PARTY_LEFT);
        PollingData averageIssueScore = new PollingData();
        tempState.GetPollingData(ref averageIssueScore);
        int red = Mathf.RoundToInt(averageIssueScore[(int)PoliticalParties.PARTY_RED]);
        int blue = Mathf.RoundToInt(averageIssueScore[(int)PoliticalParties.PARTY_BLUE]);
        averageIdeologyScore = Mathf.RoundToInt(averageIssueScore[(int)PoliticalParties.PARTY_INDEPENDENT]);
        
        int iEnth = Mathf.RoundToInt(pPlayer.GetEnthusiasmInState(iStateID)); // state enthusiasm
        // Before week 8, states where the player's HQ level is below 3 count five times their
        // votes plus one, which raises the random ceiling below.
        int minimumEV = 1 + tempState.GetElectoralVotes();

        if (World.g_World.GetCurrentWeek() < Helpers.GetActualWeekFromFortyOneWeekValue(8) && pPlayer.GetHQLevelInState(tempState.GetStateID()) < 3) {
            minimumEV = minimumEV * 5;
        }

        // Example: 10 votes gives (int)11^0.7 + 2 = 5 + 2 = 7, so the base is 0..6. Early without
        // a level-3 HQ, 55^0.7 gives 16 + 2 = 18, for 0..17.
        highBound = (int)Mathf.Pow(minimumEV, .7f) + 2; // based on electoral votes
        curAddition = Random.Range(0, highBound);

        // Both checks can apply, so enthusiasm below 5 adds 8 in total.
        if (iEnth < 5) {
            curAddition += 5;
        }

        if (iEnth < 20) {
            curAddition += 3;
        }

        int totalMargin = Mathf.Abs(blue - red);
        // After week 25, states the player's party safely holds on polling and party share drop to
        // a tenth of their score.
        if (pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_RED && 
            red > 1.2 * blue &&
            iRightPartyPercentage > leftP && World.g_World.GetCurrentWeek() > Helpers.GetActualWeekFromFortyOneWeekValue(25)) {
            curAddition = Mathf.RoundToInt(curAddition * .1f);
        }
        if (pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_BLUE &&
            blue > 1.15 * red && 
            leftP > iRightPartyPercentage && World.g_World.GetCurrentWeek() > Helpers.GetActualWeekFromFortyOneWeekValue(25)) {
            curAddition = Mathf.RoundToInt(curAddition * .1f);
        }
        if (iEnth > 50) {
            if ((red > 1.2f*blue) || (blue > 1.2f*red)) {
                curAddition = Mathf.RoundToInt(curAddition * .7f);
            }
        }
        
        // Large states (over 1.25 times the average vote count) with no HQ, party shares not
        // strongly against the player, and enthusiasm under 40 triple their score.
        if (tempState.GetElectoralVotes() > 1.25 * World.g_World.GetAverageElectoralVote()
            && pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_BLUE
            && pPlayer.GetHQLevelInState(tempState.GetStateID()) == 0 
            && 1.1 * leftP > iRightPartyPercentage
            && iEnth < 40)
        {
            curAddition = curAddition * 3;
        }
        if (tempState.GetElectoralVotes() > 1.25 * World.g_World.GetAverageElectoralVote()
            && pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_RED
            && pPlayer.GetHQLevelInState(tempState.GetStateID()) == 0 
            && leftP < 1.1 * iRightPartyPercentage
            && iEnth < 40) {
            curAddition = curAddition * 3;
        }

        // This week test compares against the raw value 12, not a 41-week-scale conversion. It
        // multiplies the score by 2..5, since the int range excludes 6.
        if (World.g_World.GetCurrentWeek() > 12) {
            if((pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_BLUE) 
                && (pPlayer.GetHQLevelInState(tempState.GetStateID()) == 0)
                && (1.1 * leftP > iRightPartyPercentage)
                && blue < red
                && iEnth < 40)  {     // if not hq, then it's a great opportunity
                curAddition = curAddition * Random.Range(2, 6);
            }
        }

        if (World.g_World.GetCurrentWeek() > 12)
        {
            if ((pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_RED)
                && (pPlayer.GetHQLevelInState(tempState.GetStateID()) == 0)
                && (leftP < 1.1 * iRightPartyPercentage)
                && iEnth < 40
                && blue > red)
            {     // if not hq, then it's a great opportunity
                curAddition = curAddition * Random.Range(2, 6);
            }
        }
        // For running mates the same setup multiplies again by 4..7, on top of the 2..5 above.
        if (isRunningMate && World.g_World.GetCurrentWeek() > 12)
        {
            if ((pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_BLUE)
                && (pPlayer.GetHQLevelInState(tempState.GetStateID()) == 0)
                && (1.1 * leftP > iRightPartyPercentage)
                && blue < red
                && iEnth < 40)
            {     // if not hq, then it's a great opportunity
                curAddition = curAddition * Random.Range(4, 8);
            }
        }

        if (isRunningMate && World.g_World.GetCurrentWeek() > 12)
        {
            if ((pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_RED)
                && (pPlayer.GetHQLevelInState(tempState.GetStateID()) == 0)
                && (leftP < 1.1 * iRightPartyPercentage)
                && iEnth < 40
                && blue > red)
            {     // if not hq, then it's a great opportunity
                curAddition = curAddition * Random.Range(4, 8);
            }
        }
        // States of at least three-quarters average size with enthusiasm above 50, where the
        // opponent leads polling but party shares favour the player, gain 30%.
        if (tempState.GetElectoralVotes() > (.75f * World.g_World.GetAverageElectoralVote())
            && iEnth > 50
            && pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_RED
            && blue > red && iRightPartyPercentage > leftP) {
            curAddition = Mathf.RoundToInt(curAddition * 1.3f);
        }

        if (World.g_World.GetCurrentWeek() > Helpers.GetActualWeekFromFortyOneWeekValue(35) && totalMargin < 3) {
            curAddition = Mathf.RoundToInt(curAddition * 1.5f);
        }

        if (tempState.GetElectoralVotes() > (.75 * World.g_World.GetAverageElectoralVote())
            && iEnth > 50) {
            if (pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_BLUE &&
                blue < red
                && iRightPartyPercentage < leftP) {
                curAddition = Mathf.RoundToInt(curAddition * 1.3f);
            }
            
            if (pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_RED &&
                red < blue
                && leftP < iRightPartyPercentage) {
                curAddition = Mathf.RoundToInt(curAddition * 1.3f);
            }
        }

        // States where the opponent leads polling by 40% with enthusiasm above 70 keep a quarter
        // of their score.
        if (pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_BLUE && red > 1.4 * blue && iEnth > 70) {
            curAddition = Mathf.RoundToInt(curAddition * .25f);
        }
        if (pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_RED && blue > 1.4 * red && iEnth > 70)
        {
            curAddition = Mathf.RoundToInt(curAddition * .25f);
        }

        // The 1.5x and 1.3x blocks test identical conditions apart from size, so a state above 1.5
        // times the average passes both and is multiplied by 1.8 twice, about 3.24 with rounding
        // at each step.
        if (tempState.GetElectoralVotes() > 1.5 * World.g_World.GetAverageElectoralVote()
            && pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_RED &&
            blue > red && 1.0*iRightPartyPercentage > leftP) {
            curAddition = Mathf.RoundToInt(curAddition * 1.8f);
        }
        if (tempState.GetElectoralVotes() > 1.5 * World.g_World.GetAverageElectoralVote()
            && pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_BLUE &&
            blue < red && iRightPartyPercentage < 1.0 * leftP) {
            curAddition = Mathf.RoundToInt(curAddition * 1.8f);
        }

        if (tempState.GetElectoralVotes() > 1.3 * World.g_World.GetAverageElectoralVote()
            && pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_RED &&
            blue > red && iRightPartyPercentage > leftP) {
             curAddition = Mathf.RoundToInt(curAddition * 1.8f);
        }
        if (tempState.GetElectoralVotes() > 1.3 * World.g_World.GetAverageElectoralVote()
            && pPlayer.GetPoliticalParty() == (int)PoliticalParties.PARTY_BLUE &&
            blue < red && iRightPartyPercentage < leftP) {
            curAddition = Mathf.RoundToInt(curAddition * 1.8f);
        }
        
        // Any state polling within 10 points gets a further 20%.
        if(totalMargin < 10){
            curAddition = Mathf.RoundToInt(curAddition * 1.2f);
        }

        if (!isRunningMate)
        {
            // A pending interview for this player adds 17 per difficulty level; at difficulty 3
            // that is +51.
            if(tempState.GetInterview(pPlayer.GetID()) != "")
            {
                curAddition += difficultyLevel * 10;
                curAddition += difficultyLevel * 7;
            }

            // event opportunities
            TownHallEvent town = World.g_World.FindTownHallEvent(tempState.GetStateID());
            int nTownHallPoints = town != null && town.GetTargetPlayer() == pPlayer.GetID() ? town.GetIdeologyPointsGained() : 0;
            
            int nInterviewEventPoints = int.MaxValue;
            int nInterviewValue = 3;
            int opponentCurrentState = World.g_World.GetPlayer(1 - pPlayer.GetID()).GetCurrentState();

            // The opponent is player 1 - own ID. If the opponent sits in this state, the town hall
            // points become int.MaxValue, which the check below treats as no bonus.
            if(opponentCurrentState == iStateID) {
                nTownHallPoints = int.MaxValue;
                nInterviewEventPoints = int.MaxValue;
            }

            if(nInterviewEventPoints != Int32.MaxValue) {
                curAddition += (int)(nInterviewValue * (difficultyLevel + 1) * (numMovesThisTurn + 1));
            }

            float townHallMultipler = 4f;
            if(nTownHallPoints != Int32.MaxValue) {
                // Town hall bonus = 4 * (difficulty + 1) * (moves this turn + 1) * points;
                // difficulty 2, one move and 3 points give 4 * 3 * 2 * 3 = 72.
                curAddition += (int)(townHallMultipler * (difficultyLevel + 1) * (numMovesThisTurn + 1) * nTownHallPoints);
            }

            int nListeningSessionValue = 0;
            float listeningMultiplier = 1;
            // With the multiplier at 1 and the flat value at 0, a political opportunity in the
            // state doubles the score so far.
            if(World.g_World.FindPoliticalOpportunity(tempState.GetStateID()) != null) {
                curAddition += nListeningSessionValue + (int)(curAddition * listeningMultiplier);
            }
        }

        // The int range excludes its upper bound, so the score becomes a value from curAddition to
        // 2*curAddition - 1; a score of 0 stays 0.
        curAddition = Random.Range(curAddition, curAddition * 2);

        // Halving the candidate's current state pushes the AI to travel. Integer division means a
        // score of 1 becomes 0.
        if (iStateID == pPlayer.GetCurrentState()){
            curAddition = curAddition / 2;
        }

        return curAddition;
    }
    
    /// <summary>
    /// Decides whether to build an HQ in the current state. It always builds where none exists and
    /// never builds above level 3. With an existing HQ, states under 10 votes are refused, states
    /// above 10 get a 1-in-4 chance, and exactly 10 votes falls through to false.
    /// </summary>
    public bool AIEvaluateForHeadquarters(CPlayerInfo pPlayer){
        int hqLevel;
        CState state = CMap.g_CMap.GetState(pPlayer.GetCurrentState());
        hqLevel = pPlayer.GetHQLevelInState(state.GetStateID());

        if (hqLevel > 3)
        {
            return false;
        }

        if (hqLevel == 0) // if there is no hq
        {
            return true;
        }

        if (hqLevel > 0 && state.GetElectoralVotes() < 10) {// if there is already a hq
            return false;
        }

        if (Random.Range(0, 4) == 2 && state.GetElectoralVotes() > 10) {
            return true;
        }
        return false;
    }
    public bool AIEvaluateForConsultingOffice(CPlayerInfo pPlayer, int ulElectoralVoteHighRange){
        return false;
    }
    
    public bool AIEvaluateForThinkTank(CPlayerInfo pPlayer, int ulElectoralVoteHighRange){
        return false;
    }
    /// <summary>
    /// Picks the state with the best fundraising draw: wealth divided by the square root of one
    /// plus past fundraisers there, then half that plus 0..score. For example, wealth 100
    /// fundraised 3 times gives 50, then 25..75. Ties keep the earlier state, and state 0 is
    /// returned when all scores are 0.
    /// </summary>
    public int AIFindTargetStateToFundRaiseIn(CPlayerInfo pPlayer){
        CState tempState;
        int bestScore = 0;
        int bestState = 0;
        int iNumStates;
        int i;
        int curScore;
        int fundraisingCount;
        
        iNumStates = CMap.g_CMap.GetNumStates();
        
        for(i = 0; i < iNumStates; ++i){
            tempState = CMap.g_CMap.GetState(i);
            fundraisingCount = pPlayer.GetNumTimesFundraisedInState(tempState.GetStateID());
            int iPartyPercentage = tempState.GetPartyPercentage((PartyCategories)pPlayer.GetPoliticalParty());
            curScore = (int)(tempState.GetWealth() / Mathf.Pow(fundraisingCount + 1, 1/2f));
            curScore = curScore / 2 + Random.Range(0, 1+curScore);
            if (curScore > bestScore) {
                bestScore = curScore;
                bestState = i;
            }
        }
        return bestState;
    }
    /// <summary>
    /// Moves at most one activist per call. The first pass looks for plantable, unplanted activists
    /// not in transit; the second looks for movable ones other than the last one moved. The first
    /// activist reaching the end of either branch stops both passes, even when no target was found
    /// and nothing moved. Returns true when some activist ended the search, and false when an
    /// activist without an ID is met.
    /// </summary>
    public bool AIManageActivists(CPlayerInfo pPlayer){
        bool breakOut = false;
        CPoliticalActivist activist;
        int ownerID = pPlayer.GetID();
        List<CPoliticalActivist> listActivists = new List<CPoliticalActivist>();
        World.g_World.GetPlayerActivists(ownerID, ref listActivists);
        
        for(int i = 0; i < listActivists.Count && !breakOut; i++){
            activist = listActivists[i];
            if(!activist.IsInTransit() && (activist.IsPlantable()) && !activist.IsPlanted()){
                int targetStateID = AIFindTargetStateForOperative(pPlayer, activist.GetActivistType());
                if(targetStateID > -1){
                    Vector3 vActivistPoint = CMap.g_CMap.GetState(targetStateID).GetRandomPointInState();
                
                    // && binds before ||, so outreach workers and intimidators proceed only on a
                    // 1-in-10 draw followed by a 1-in-5 draw (2%). Other non-smear types proceed
                    // on a 1-in-5 draw, and smear merchants always proceed. A skipped activist
                    // does not set breakOut, so the next one is considered.
                    if((activist.GetActivistType() == (int)PA_TYPE.PA_OUTREACH || activist.GetActivistType() == (int)PA_TYPE.PA_INTIMIDATOR)
                        && Random.Range(0, 10) != 4
                        || (activist.GetActivistType() != (int)PA_TYPE.PA_SMEARMERCHANT
                        && Random.Range(0,5) != 3)){
                        continue;
                    }
                    
                    if (activist.GetID() == null) {
                        return false;
                    }
                    GAMEMSG_ICONMOVEDATA IconMove = new GAMEMSG_ICONMOVEDATA();

                    IconMove.iType = (int)NET_MESSAGE_TYPES.GS_MOVE_PIECE;
                    IconMove.strUID = activist.GetID();

                    IconMove.lStateID = targetStateID;
                    IconMove.vDestPos = vActivistPoint;
                    IconMove.MoveSpeed = 0;
                    IconMove.lStaminaCost = 0;
                    IconMove.lMonetaryCost = 0;
                    Game.g_game.RequestMove(IconMove);
                }
                breakOut = true;
            }
        }

        // Runs only if the planting pass ended without handling an activist.
        for(int i = 0; i < listActivists.Count && !breakOut; i++){
            activist = listActivists[i];
            if(!activist.IsInTransit() && (activist.IsMovable()) &&
                (activist.GetID() != strLastMovedActivist)){
                if(AIFindTargetStateForOperative(pPlayer, activist.GetActivistType()) > -1){
                    Vector3 vActivistPoint;
                    // The target is computed a second time, and the random scores can give a
                    // different state from the one tested above; this second result is the one
                    // used.
                    int stateID = AIFindTargetStateForOperative(pPlayer, activist.GetActivistType());
                    CState stateOfActivist = CMap.g_CMap.GetState(stateID);

                    // Activists other than smear merchants move only on a 1-in-3 draw; otherwise
                    // the loop continues to the next one.
                    if (activist.GetActivistType() != (int)PA_TYPE.PA_SMEARMERCHANT &&
                        Random.Range(0, 3) != 2){
                        continue;
                    }

                    if(activist.GetActivistType() == (int)PA_TYPE.PA_SPINDOCTOR)
                    {
                        // A spin doctor whose chosen state has zero enthusiasm for the player goes
                        // to a uniformly random state instead.
                        if (pPlayer.GetEnthusiasmInState(stateID) == 0) {
                            stateID = Random.Range(0, CMap.g_CMap.GetNumStates());  // nothing better to do
                        }   
                    }
                    vActivistPoint = CMap.g_CMap.GetState(stateID).GetRandomPointInState();
                    
                    if (activist.GetID() == null) {
                        return false;
                    }
                    GAMEMSG_ICONMOVEDATA IconMove = new GAMEMSG_ICONMOVEDATA();

                    IconMove.iType = (int)NET_MESSAGE_TYPES.GS_MOVE_PIECE;
                    IconMove.strUID = activist.GetID();

                    IconMove.lStateID = stateID;
                    IconMove.vDestPos = vActivistPoint;
                    IconMove.MoveSpeed = 0;
                    IconMove.lStaminaCost = 0;
                    IconMove.lMonetaryCost = 0;
                    Game.g_game.RequestMove(IconMove);

                    strLastMovedActivist = activist.GetID();
                }
                breakOut = true;
            } 
        }
        return breakOut;
    }
    /// <summary>
    /// Decides whether to hire, and which operative type. The roll is 0..difficulty², plus 10 on a
    /// 1-in-25 chance, plus 4 above difficulty 3, plus 4 more above difficulty 7, and at least 12
    /// is needed. At difficulty 4 the roll is 0..16 plus 4, which passes for 9 of the 17 values
    /// even without the bonus. At difficulty 3 only the bonus can pass.
    /// </summary>
    public bool AIHireOperatives(CPlayerInfo pPlayer){
        int random = 0;
        int reqOperative = 0;
        int cost = 0;
        
        random = UnityEngine.Random.Range(0 , (int)Mathf.Pow(m_iDifficultyLevel, 2) + 1);
        if(UnityEngine.Random.Range(0, 25) == 1){
            random += 10;
        }
        if(m_iDifficultyLevel > 3){
            random += 4;
        }
        if(m_iDifficultyLevel > 7){
            random += 4;
        }

        if(random < 12)
            return false;
            
        // Four equal picks: spin doctor, smear merchant, the PA_RANDOM_ACTIVISTS_START type, or a
        // nested draw. The nested draw gives an intimidator with chance 1/4 and otherwise prefers
        // smear merchants.
        random = UnityEngine.Random.Range(0, 4);
        reqOperative = (int)PA_TYPE.PA_RANDOM_ACTIVISTS_START;
        if(random == 0)
            reqOperative = (int)PA_TYPE.PA_SPINDOCTOR;
        else if (random == 1)
            reqOperative =  (int)PA_TYPE.PA_SMEARMERCHANT;
        else if(random == 2)
            reqOperative = (int)PA_TYPE.PA_RANDOM_ACTIVISTS_START;
        else if(random == 3){ 
            if(UnityEngine.Random.Range(0, 4) == 1)
                reqOperative = (int)PA_TYPE.PA_INTIMIDATOR;
            else if(UnityEngine.Random.Range(0, 3) == 1)
                reqOperative = (int)PA_TYPE.PA_SMEARMERCHANT;
            else if(UnityEngine.Random.Range(0, 3) == 1)
                reqOperative = (int)PA_TYPE.PA_SPINDOCTOR;
            else 
                reqOperative = (int)PA_TYPE.PA_SMEARMERCHANT;
        }

        // Hires in the candidate's current state at the cost the player record reports; returns
        // whatever the hire request returns.
        cost = pPlayer.GetOperativeCost(reqOperative);
        return Game.g_game.RequestHireActivist(pPlayer.GetID(), pPlayer.GetCurrentState(), reqOperative, cost);
    }

    /// <summary>
    /// Resolves this player's interview event in the given state, if there is one. It picks an
    /// issue by polling magnitude with random noise, then shifts the targeted player's national
    /// enthusiasm and political position on that issue. It also adjusts that issue's interview
    /// importance in every state, in the direction the polling sign gives. Returns true whether or
    /// not an event existed.
    /// </summary>
    public bool AIDoInterview(CPlayerInfo playerInfo, int stateID){
        int bestScore = 0;
        int bestIssueTarget = 0;
        int val = 0;

        InterviewEvent interviewEvent = World.g_World.GetInterviewEvent(playerInfo.GetID(), stateID);
        if(interviewEvent != null){
            string bShow = interviewEvent.GetShowTag();
            string strIssue = interviewEvent.GetIssueTag();
            CPlayerInfo playerTarget = World.g_World.GetPlayer(interviewEvent.GetTargetPlayer());
            
            //Determine if we are to side with left or right
            int iPlayerState = playerTarget.GetCurrentState();
            int iPlayerParty = playerTarget.GetPoliticalParty();
            string curIssue;
            
            for(int i = 0; i < CMap.g_CMap.GetNumIssues(); i++)
            {
                CIssue thisIssue = CMap.g_CMap.GetIssue(i);
                curIssue = thisIssue.GetTag();
                PollingData averageIssueScore = new PollingData();
                CMap.g_CMap.GetState(iPlayerState).GetIssueScore(curIssue, ref averageIssueScore);
                int matchingScore = (int)(averageIssueScore[iPlayerParty] + averageIssueScore[(int)PoliticalParties.PARTY_INDEPENDENT]); // measuring closeness

                // The test and the stored best use two separate random draws, so the stored
                // bestScore is not the value that passed the comparison.
                if(Mathf.Abs(matchingScore) + Random.Range(0, 50) > bestScore)
                {
                    if(matchingScore < 0)
                    {
                        val = 0;                        
                    }
                    else
                    {
                        val = 1;                        
                    }
                    
                    //Get best value
                    bestScore = Mathf.Abs(matchingScore) + Random.Range(0, 50);
                    bestIssueTarget = i;
                }
            }

            
            CIssue topIssue = CMap.g_CMap.GetIssue(bestIssueTarget);
            // At difficulty 2, strength is 1.0 and the enthusiasm bonus is (int)0.75 = 0, so
            // enthusiasm rises by exactly 1 and the position shift is a float in 0..1, negated
            // when the polling sign was negative.
            float strength = ((float)(m_iDifficultyLevel+1)/3f);
            int enthBonus = (int)((float)(m_iDifficultyLevel+1)/4f);
            float fIPValue = Random.Range(0, strength);
            
            if(val == 0){
                fIPValue = -fIPValue;
            }
            
            playerTarget.AdjustNationalEnthusiasm(Random.Range(0, enthBonus)+1);
            playerTarget.AdjustPoliticalPosition(topIssue.GetTag(), int.MaxValue, fIPValue);
            int numstates = CMap.g_CMap.GetNumStates();
            for (int i = 0; i < numstates; i++) {   // attempt to shift
                // Each state receives two adjustments: a third of the shift under the literal 2,
                // and half the shift under the target player's party.
                CMap.g_CMap.GetState(i).AdjustIssueInterviewImportance(topIssue.GetTag(), 2, (fIPValue/3.0f));
                CMap.g_CMap.GetState(i).AdjustIssueInterviewImportance(topIssue.GetTag(), playerTarget.GetPoliticalParty(), (fIPValue/2.0f));
            }
        }
        return true;
    }

    /// <summary>
    /// Chooses a running mate uniformly from every other candidate of the same party, compared by
    /// internal name, and requests it. Returns false when there is none. Reads the player through
    /// m_playerInfo, so SetPlayer must have been called.
    /// </summary>
    public bool AISelectRunningMate() {
        List<string> runningMates = new List<string>();
        CCandidateInfo candidateData = m_playerInfo.GetCandidate();
        foreach(CCandidateInfo runningMate in DataManager.GetCandidateList()) {
            if (candidateData.m_internalName != runningMate.m_internalName &&
                candidateData.GetPoliticalParty() == runningMate.GetPoliticalParty()) {
                runningMates.Add(runningMate.m_internalName);
            }
        }

        if (runningMates.Count > 0) {
            int chosenIndex = Random.Range(0, runningMates.Count);
            Game.g_game.RequestSetRunningMate(m_playerInfo.GetID(), runningMates[chosenIndex]);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Buys one random ideology the player can afford, having met its prerequisites and not yet
    /// owned it. The cost is lowered by a discount that exists only after week 8, checked against
    /// the raw week number, and only from difficulty 4 upward. The discount is 3 at difficulty 4-6,
    /// 4 at 7 and 5 at 8 or more. Returns false when nothing qualifies.
    /// </summary>
    public bool AIBuyIdeology(CPlayerInfo playerInfoIn) {
        List<Ideology> purchaseableIdeologies = new List<Ideology>();

        int ideologyPoints = playerInfoIn.GetIdeologyPoints();

        int ideologyDiscounter = 0;
        if(World.g_World.GetCurrentWeek() > 8)
        {
            if(m_iDifficultyLevel >= 4)
            {
                ideologyDiscounter += 3;
            }
            if (m_iDifficultyLevel >= 7)
            {
                ideologyDiscounter += 1;
            }
            if (m_iDifficultyLevel >= 8)
            {
                ideologyDiscounter += 1;
            }
        }
        
        IdeologyTree ideologyTree = playerInfoIn.GetIdeologyTree();
        for (int i = 0; i < ideologyTree.GetIdeologies().Count; i++) {
            Ideology ideologyIter = ideologyTree.GetIdeologies()[i];

            if (ideologyIter.PlayerMeetsPrerequisites(playerInfoIn) &&
                !playerInfoIn.HasPurchasedIdeology(ideologyIter.GetID()) &&
                playerInfoIn.HasEnoughIdeologyPoints(ideologyIter.GetPointsCost() - ideologyDiscounter)) {
                purchaseableIdeologies.Add(ideologyIter);
            }
        }

        if(purchaseableIdeologies.Count == 0) {
            return false;
        }

        Ideology chosenToBuy = Helpers.ChooseRandomObjectFromList<Ideology>(purchaseableIdeologies);

        // The discounted cost is sent with the request, matching the affordability check above.
        Game.g_game.RequestPurchaseIdeology(playerInfoIn.GetID(), chosenToBuy.GetID(), chosenToBuy.GetPointsCost() - ideologyDiscounter);
        return true;

    }

    public void StopOrBreakout(){
    }
    /// <summary>
    /// Has effect only until the next turn starts, because TakeAITurn reloads the level from the
    /// world.
    /// </summary>
    public void    SetLevel( int lLevel ) { m_iDifficultyLevel = lLevel; }
    public int     GetLevel() { return m_iDifficultyLevel; }
    public void    SetPlayerID(int iPlayerIDNumIn){ m_playerIDNum = iPlayerIDNumIn;}
    public int     GetPlayerIDN() { return m_playerIDNum; }

    /// <summary>
    /// Needs to run before Start, since AITurnWaiter reads this value as soon as Start runs.
    /// </summary>
    public void    SetPlayer(CPlayerInfo playerInfoIn){ m_playerInfo = playerInfoIn;}
    public CPlayerInfo     GetPlayer(){ return m_playerInfo; }
}
