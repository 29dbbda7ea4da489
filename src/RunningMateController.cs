/*
 * Runs a computer-controlled running mate for one player. Setup supplies the player info and map
 * piece. Start launches the turn loop only in single-player or on the multiplayer host. Each week
 * TakeTurn waits out both pause flags, moves the piece to the highest-valued other state, waits
 * for it to stop, and then requests a speech on one of its lowest-stance issues. The static
 * g_bPause is shared by every instance, so setting it holds all running mates at their next check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RunningMateController : MonoBehaviour
{
    /// <summary>
    /// Read only at the start of each TakeTurn pass, so a mate already past that point finishes its
    /// move and speech.
    /// </summary>
    public static bool g_bPause;

    private CPlayerInfo m_playerInfo;
    private CPMGamePiece m_piece;

    /// <summary>
    /// Must run before Start's coroutine reaches TakeTurn, since TakeTurn and both helpers read
    /// these fields directly.
    /// </summary>
    public void Setup(CPlayerInfo playerInfo, CPMGamePiece piece)
    {
        m_playerInfo = playerInfo;
        m_piece = piece;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (MPAdapter.GetInstance().IsMultiplayer() == false || MPAdapter.GetInstance().IsHost() == true)
            StartCoroutine(TurnWaiter());
    }

    public IEnumerator TurnWaiter()
    {
        // The week is captured before the turn, so the wait below releases once the week number
        // rises past it; game over is tested only after that wait.
        var weekOnTurnStart = -1;
        do {
            weekOnTurnStart = World.g_World.GetCurrentWeek();

            // Run a turn for this candidate
            yield return StartCoroutine(TakeTurn());

            // wait until we're on a new week before allowing another turn
            yield return new WaitUntil(() => { return weekOnTurnStart < World.g_World.GetCurrentWeek(); });
        } while (!World.g_World.m_gameIsOver);
    }

    private IEnumerator TakeTurn()
    {
        // Repeats until the player reports at least one running-mate turn taken;
        // IncrementRunningMateMoves runs on each pass before this check repeats.
        while(m_playerInfo.GetNumRunningMateTurnsTaken() < 1)
        {
            // wait until we're not paused
            yield return new WaitUntil(() => { return RunningMateController.g_bPause == false; });
            yield return new WaitUntil(() => { return World.g_World.m_bIsPaused == false; });
            PickTargetState();
            yield return new WaitUntil(() => { return m_piece.IsMoving() == false; });
            yield return new WaitForSeconds(1.0f);
            // The pause is checked again after each one-second delay, so a pause that starts
            // during the delay holds the next step.
            yield return new WaitUntil(() => { return World.g_World.m_bIsPaused == false; });
            GiveSpeech();
            m_playerInfo.IncrementRunningMateMoves();
            yield return new WaitForSeconds(1.0f);
            yield return new WaitUntil(() => { return World.g_World.m_bIsPaused == false; });
        }
    }

    void PickTargetState()
    {
        // Only a state scoring strictly above zero that differs from the mate's current state can
        // win, and ties keep the lower index. If none qualifies, the target stays state 0.
        int maxImportance = 0;
        int targetState = 0;
        int numStates = CMap.g_CMap.GetNumStates();
        for (int i = 0; i < numStates; ++i)
        {
            int stateImportance = CompPlayer.GetStateValueForPlayer(m_playerInfo, i, 3, 0, true);
            CCandidateInfo candidate = m_playerInfo.GetRunningMate();
            if (stateImportance > maxImportance && candidate.m_iCurrentState != i)
            {
                maxImportance = stateImportance;
                targetState = i;
            }
        }

        // Recording the destination here makes the next PickTargetState exclude it.
        CCandidateInfo runningMate = m_playerInfo.GetRunningMate();
        runningMate.m_iCurrentState = targetState;
        
        Vector3 randomPoint = (Vector3)CMap.g_CMap.GetState(targetState).GetRandomPointInState();

        MAP_ICON_DATA data = new MAP_ICON_DATA();
        data.strIconUID = m_piece.m_uid;
        data.iStateID = m_piece.m_iStateID;

        GAMEMSG_ICONMOVEDATA moveData = new GAMEMSG_ICONMOVEDATA();
        moveData.iType = 29;
        moveData.strUID = m_piece.m_uid;
        moveData.IconData = data;
        moveData.lStateID = targetState;
        moveData.vDestPos = (SerializableVector3)randomPoint;
        moveData.MoveSpeed = 0;
        // The Staff doesn't pay for your stop
        moveData.lStaminaCost = 0;
        moveData.lMonetaryCost = 0;

        Game.g_game.RequestMove(moveData);
    }

    void GiveSpeech()
    {
        Dictionary<string, int> issueStanceMap = m_playerInfo.GetRunningMate().m_issueStanceMap;
        if (issueStanceMap.Count > 0)
        {
            List<KeyValuePair<string, int>> issueStanceList = new List<KeyValuePair<string, int>>();
            foreach(KeyValuePair<string, int> entry in issueStanceMap)
            {
                if (CMap.g_CMap.GetIssue(entry.Key) != null)
                {
                    issueStanceList.Add(entry);
                }
            }

            // Sorts ascending by stance value, so the pick draws from up to five of the
            // lowest-valued issues; with eight usable issues, Random.Range(0, 5) gives an index
            // from 0 to 4.
            issueStanceList.Sort((left, right) => 
            {
                return left.Value.CompareTo(right.Value);
            });

            int randIndex = Random.Range(0, Mathf.Min(issueStanceList.Count, 5));
            string issueTag = issueStanceList[randIndex].Key;
            int speakingPlayer = m_playerInfo.GetID();

            // Speaking in favor or opposition
            bool bSupporting = Random.Range(0, 2) > 0;
            // With player IDs 0 and 1, an opposing speech favors the other player: speaker 0 gives
            // 1, and speaker 1 gives 0.
            int favoredCandidate = bSupporting ? speakingPlayer : (1 - speakingPlayer);
            
            // True when "stance above 5" differs from bSupporting: a stance of 7 with a supporting
            // speech gives false, and a stance of 3 gives true.
            bool isAMatchingSpeech = !((issueStanceList[randIndex].Value > 5) == bSupporting);
            Game.g_game.RequestSpeech(speakingPlayer, favoredCandidate, isAMatchingSpeech, issueTag, true);
        }
    }

}
