/*
 * Base record for a timed map event aimed at a player and a state, with an icon ID, an active flag
 * and a claimed flag. Subclasses override Apply, CreateIcon and DestroyIcon. The base Apply and
 * CreateIcon do nothing, and the base DestroyIcon removes the icon by strIconUID. The remaining
 * members are plain getters and setters.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MapEvent
{
    public int iTriggeringWeek;

    public int iDuration;

    public int iTargetState;

    public int iTargetPlayer;

    public MapEventType type;

    public string strIconUID;

    public bool isActive;

    public bool bIsClaimed;

    public MapEvent()
    {
    }

    /// <summary>
    /// The default attendee is int.MaxValue, so callers can leave it out.
    /// </summary>
    public virtual void Apply(int playerAttendee = 2147483647)
    {
    }

    public virtual void CreateIcon()
    {
    }

    public virtual void DestroyIcon()
    {
        Game.g_game.RemoveIcon(this.strIconUID);
    }

    public int GetDuration()
    {
        return this.iDuration;
    }

    public MapEventType GetEventType()
    {
        return this.type;
    }

    public string GetIconUID()
    {
        return this.strIconUID;
    }

    public int GetTargetPlayer()
    {
        return this.iTargetPlayer;
    }

    public int GetTargetState()
    {
        return this.iTargetState;
    }

    public int GetTriggeringTurn()
    {
        // Returns iTriggeringWeek; turns and weeks share this one field.
        return this.iTriggeringWeek;
    }

    public bool IsClaimed()
    {
        return this.bIsClaimed;
    }

    public void SetClaimed(bool isClaimed)
    {
        this.bIsClaimed = isClaimed;
    }

    public void SetDuration(int duration)
    {
        this.iDuration = duration;
    }

    public void SetEventType(MapEventType type)
    {
        this.type = type;
    }

    public void SetIconUID(string iconUID)
    {
        this.strIconUID = iconUID;
    }

    public void SetTargetPlayer(int targetPlayer)
    {
        this.iTargetPlayer = targetPlayer;
    }

    public void SetTargetState(int targetState)
    {
        this.iTargetState = targetState;
    }

    public void SetTriggeringTurn(int triggeringWeek)
    {
        this.iTriggeringWeek = triggeringWeek;
    }

    public bool CheckIfActive(int week)
    {
        // The result comes only from isActive, which the CreateIcon and DestroyIcon overrides set;
        // the week argument does not affect it.
        return this.isActive;
    }
}
