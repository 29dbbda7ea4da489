/*
 * Debug keyboard shortcuts, kept on one persistent object. Awake keeps the first instance and
 * forces cheats off. Each frame, Update mirrors DataManager's opportunities and map. It lets
 * Ctrl+Shift+Space flip cheats when SetDebugMode has allowed it and no game is running. Only while
 * cheats are on, a game is in progress and chat is not being typed in, it turns Shift key presses
 * into requests such as hiring activists, changing week, adding ideology points or ending the
 * turn.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class DebugManager : MonoBehaviour
{
    public static DebugManager instance;

    public int stateToDebug = 4;

    public List<CRandomEvent> opportunities;
    public CMapInfo mapInfo;

    public bool cheatsEnabled = true;
    public bool canSwitchCheatsOn;

    void Awake()
    {
        // A later copy destroys its whole GameObject, not just this component.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
        // Overrides whatever the inspector set, so cheats always start off.
        cheatsEnabled = false;
    }
    
    public void SetDebugMode(bool setValue)
    {
        canSwitchCheatsOn = setValue;
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame so these fields follow whatever DataManager holds now.
        this.opportunities = DataManager.politicalOpportunities;
        mapInfo = DataManager.GetMapInfo();

        // The toggle works only outside a game, while every shortcut below needs a game in
        // progress, so cheats must be switched on before a game starts.
        if (canSwitchCheatsOn && Input.GetKeyDown(KeyCode.Space) && Input.GetKey(KeyCode.LeftShift) &&
            Input.GetKey(KeyCode.LeftControl) && !Game.g_game.IsGameInProgress())
        {
            cheatsEnabled = !cheatsEnabled;
        }
        
        if (!cheatsEnabled || !Game.g_game.IsGameInProgress())
        {
            return;
        }

        // Skips all shortcuts while the player is typing in chat, so letter keys go to the chat
        // box.
        if (ChatBoxWnd.g_instance != null && ChatBoxWnd.IsTypingInChat())
        {
            return;
        }

        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Count - 1.
        if (Input.GetKeyDown(KeyCode.E) && Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.LeftControl))
        {
            if (InterviewWnd.IsVisible())
            {
                return;
            }

            InterviewWnd.isInDebugMode = true;

            World.g_World.DisableLights();
            List<InterviewInfo> list = DataManager.GetInterviewList();
            InterviewInfo intData = list[UnityEngine.Random.Range(0, list.Count)];
            if (intData == null)
            {
                return;
            }
            GameObject prefab = PopupManager.UnhidePopup_Interview();
            InterviewWnd intWnd = prefab.GetComponent<InterviewWnd>();
            if (intWnd == null)
            {
                return;
            }

            intWnd.SetInterviewData(intData, "");
        }

        if (Input.GetKeyDown(KeyCode.X) && Input.GetKey(KeyCode.LeftShift))
        {
            // Shift+X and Shift+A both hire for the current player in that player's current state,
            // differing only in the third argument, 1 versus 0; Shift+O does the same for the
            // opponent with 1.
            Game.g_game.RequestHireActivist(World.g_World.GetCurrentPlayerID(), World.g_World.GetCurrentPlayer().GetCurrentState(), 1, 0);
        }

        if (Input.GetKeyDown(KeyCode.Alpha1) && Input.GetKey(KeyCode.LeftShift))
        {
            Game.g_game.RequestWeek(0);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2) && Input.GetKey(KeyCode.LeftShift))
        {
            Game.g_game.RequestWeek(1);
        }

        if (Input.GetKeyDown(KeyCode.P) && Input.GetKey(KeyCode.LeftShift))
        {
            World.g_World.GetCurrentPlayer().AdjustIdeologyPoints(1000);
        }

        if (Input.GetKeyDown(KeyCode.A) && Input.GetKey(KeyCode.LeftShift))
        {
            int currentState = World.g_World.GetCurrentPlayer().GetCurrentState();
            Game.g_game.RequestHireActivist(World.g_World.GetCurrentPlayerID(), currentState, 0, 0);
        }

        if (Input.GetKeyDown(KeyCode.O) && Input.GetKey(KeyCode.LeftShift))
        {
            int currentState = World.g_World.GetCurrentOpponent().GetCurrentState();
            Game.g_game.RequestHireActivist(World.g_World.GetCurrentOpponentID(), currentState, 1, 0);
        }

        // Works only before the week goal is reached: it sets the week to the goal, then ends the
        // turn.
        if (Input.GetKey(KeyCode.LeftShift) && (Input.GetKeyDown(KeyCode.F)) && (World.g_World.GetCurrentWeek() < World.g_World.GetWeekGoal()))
        {
            World.g_World.SetCurrentWeek(World.g_World.GetWeekGoal());
            World.g_World.EndTurn();
        }

        if (Input.GetKey(KeyCode.LeftShift) && (Input.GetKeyDown(KeyCode.C)))
        {
            World.g_World.GetCurrentPlayer().AdjustPoliticalPosition("JOBS", 33, 100);
        }

        if (Input.GetKey(KeyCode.LeftShift) && (Input.GetKeyDown(KeyCode.R)) && LobbyWnd.IsVisible())
        {
            MPAdapter.GetInstance().SendPlayerReady();
        }
    }
}
