/*
 * Map event for an interview that a target player can hold in a target state. CreateIcon asks Game
 * to place it and marks it active. Apply claims it for the target player and then either asks that
 * player to start or starts it directly. DestroyIcon removes the matching piece by its interview
 * ID.
 */
using System;
using UnityEngine;

[System.Serializable]
public class InterviewEvent : MapEvent
{
    public string strShowTag;

    public InterviewEvent()
    {
        this.iTriggeringWeek = -1;
        this.strShowTag = "";
        this.iTargetPlayer = -1;
        this.type = MapEventType.Interview;
    }

    public InterviewEvent(int triggeringWeek, int duration, int targetState, int targetPlayer, string issueTag, string showTag)
    {
        this.iTriggeringWeek = triggeringWeek;
        this.iTargetState = targetState;
        this.iTargetPlayer = targetPlayer;
        this.strShowTag = showTag;
        this.type = MapEventType.Interview;
        this.iDuration = duration;
    }

    public override void Apply(int playerAttendee = 2147483647)
    {
        // Only the target player's attendance counts; with the default argument, int.MaxValue, the
        // call returns unless iTargetPlayer holds that same value.
        if (playerAttendee != this.iTargetPlayer)
        {
            return;
        }
        this.SetClaimed(true);
        // A current player of type 0 is asked first; otherwise a target of type 1 starts at once,
        // and in any other case the event is only claimed.
        if (this.iTargetPlayer == World.g_World.GetCurrentPlayerID() && World.g_World.GetCurrentPlayer().GetPlayerType() == 0)
        {
            World.g_World.AskToStartInterview(this.iTargetPlayer, this.iTargetState);
            return;
        }
        if (World.g_World.GetPlayer(this.iTargetPlayer).GetPlayerType() == 1)
        {
            World.g_World.StartInterview(this.iTargetPlayer, this.iTargetState);
        }
    }

    public override void CreateIcon()
    {
        Game.g_game.CreateInterview(this);
        this.isActive = true;
    }

    public override void DestroyIcon()
    {
        CPlayerInfo player = World.g_World.GetPlayer(this.GetTargetPlayer());
        string interviewID = CPMGamePieceManager.GetInterviewID(this.GetTargetPlayer(), this.GetTargetState(), player.GetPoliticalParty());
        CPMGamePieceManager.g_GameObjectManager.RemovePiece(interviewID);
        this.isActive = false;
    }

    public string GetIssueTag()
    {
        return "";
    }

    public string GetShowTag()
    {
        return this.strShowTag;
    }

    public void SetShowTag(string showTag)
    {
        this.strShowTag = showTag;
    }
}
