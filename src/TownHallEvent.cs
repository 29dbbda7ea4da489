/*
 * Defines two map events, a town hall and a political opportunity, as MapEvent subclasses that set
 * their type tag in every constructor. Applying either one first marks it claimed. The town hall
 * hands a current player to a World prompt and an AI player to a Game request. The opportunity
 * looks up its CRandomEvent by ID, shows a tag-filled popup only to a human current player,
 * applies the event to its state and removes its icon. CreateIcon and DestroyIcon set isActive
 * around the World or Game icon calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TownHallEvent : MapEvent
{
    /// <summary>
    /// Public, so Unity's serializer saves these fields with the event.
    /// </summary>
    public int iStaminaCost;
    public int iMaxIdeologyPoints;

    public TownHallEvent()
    {
        type = MapEventType.TownHall;
    }
    /// <summary>
    /// The default constructor sets only the type, so every other field keeps its default until the
    /// setters fill it.
    /// </summary>
    public TownHallEvent(int triggeringWeek, int duration, int targetState, int targetPlayer, int staminaCost, int maxPointsGained)
    {
        iTriggeringWeek = triggeringWeek;
        iTargetState = targetState;
        iTargetPlayer = targetPlayer;
        iDuration = duration;
        iStaminaCost =staminaCost;
        iMaxIdeologyPoints = maxPointsGained;
        type = MapEventType.TownHall;
    }
    public override void Apply(int playerAttendee = Int32.MaxValue)
    {
        SetClaimed(true);
        // A current player gets the World prompt and the method returns. Any other player is
        // checked for AI type, and a player that matches neither is left claimed with nothing
        // requested.
        if (playerAttendee == World.g_World.GetCurrentPlayerID())
        {
            World.g_World.AskToAttendTownHall(this, playerAttendee);
            return;
        }
        else if (World.g_World.GetPlayer(playerAttendee).GetPlayerType() == Player.PlayerType.PLAYER_TYPE_AI) 
        {
            Game.g_game.RequestAttendTownHall(this, playerAttendee);
        }
    }
    public override void CreateIcon()
    {
        isActive = true;
        World.g_World.CreateTownHallIcon(GetTargetState(), GetTriggeringTurn(), GetTargetPlayer());
    }
    public override void DestroyIcon()
    {
        // The icon is removed by strIconUID, while CreateIcon passes state, turn and player, so
        // the UID must already be set on this event.
        Game.g_game.RemoveIcon(strIconUID);
        isActive = false;
    }
    public int GetStaminaCost() { return iStaminaCost; }
    public void SetStaminaCost(int staminaCost) { iStaminaCost = staminaCost; }
    /// <summary>
    /// Returns iMaxIdeologyPoints, the value the constructor takes as maxPointsGained.
    /// </summary>
    public int GetIdeologyPointsGained() { return iMaxIdeologyPoints; }
    public void SetIdeologyPointsGained(int pointsGained) { iMaxIdeologyPoints = pointsGained; }
}

[Serializable]
public class PoliticalOpportunityEvent : MapEvent
{
    public string opportunityID;

    public PoliticalOpportunityEvent()
    {
        type = MapEventType.PoliticalOpportunity;
    }
    public PoliticalOpportunityEvent(int triggeringWeek, int duration, int targetState, string opportunity)
    {
        iTriggeringWeek = triggeringWeek;
        iTargetState = targetState;
        iDuration = duration;
        // Stores -1 instead of a player ID; the player is set on the looked-up event in Apply.
        iTargetPlayer = -1;
        opportunityID = opportunity;
        type = MapEventType.PoliticalOpportunity;
    }
    public override void Apply(int playerAttendee = Int32.MaxValue)
    {
        SetClaimed(true);
        CRandomEvent opportunity = GetOpportunityInfo();
        if (playerAttendee == World.g_World.GetCurrentPlayerID() && World.g_World.GetCurrentPlayer().GetPlayerType() == Player.PlayerType.PLAYER_TYPE_HUMAN)
        {
            MessageBox.MessageBoxInfo info = new MessageBox.MessageBoxInfo();
            info.title = opportunity.GetHeadline();
            info.message = opportunity.GetParagraph();
            info.image = AssetBundleManager.LoadAsset<Sprite>(opportunity.GetImageFile(), "uiassets");

            // Starts from the standard tags for the current player's candidate, then adds
            // StateName with the target state's long name.
            List<TextTagReplacement> replacements = TextTagReplacer.GetStandardReplacements(World.g_World.GetCurrentPlayer().GetCandidate());
            TextTagReplacement stateName = new TextTagReplacement();
            stateName.qualifier = -1;
            stateName.tag = "StateName";
            stateName.replacement = CMap.g_CMap.GetState(GetTargetState()).GetLongName();
            replacements.Add(stateName);

            info.title = TextTagReplacer.ReplaceTags(info.title, replacements);
            info.message = TextTagReplacer.ReplaceTags(info.message, replacements);
            PopupManager.UnhidePopup_MessageBox(info);
        }
        // The opportunity is applied for whoever attended, whether or not a popup was shown.
        opportunity.SetTargetPlayer(playerAttendee);
        opportunity.Apply(GetTargetState());
        // Unlike the town hall, applying removes the icon, which also clears isActive.
        DestroyIcon();
    }
    public override void CreateIcon()
    {
        isActive = true;
        World.g_World.CreatePoliticalOpportunityIcon(this);
    }
    public override void DestroyIcon()
    {
        World.g_World.DestroyPoliticalOpportunityIcon(this);
        isActive = false;
    }
    /// <summary>
    /// Looks the event up in DataManager on every call; nothing is cached on this object.
    /// </summary>
    public CRandomEvent GetOpportunityInfo() { return DataManager.GetPoliticalOpportunity(opportunityID); }
    public string GetOpportunityID() { return opportunityID; }
    public void SetOpportunityID(string opportunityID) { this.opportunityID = opportunityID; }
}
