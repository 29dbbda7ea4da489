/*
 * A fixer, a kind of political activist, that removes a rival piece when enabled. `Enable` picks
 * five rival activist types by the owner's party, finds the nearest matching game piece in the
 * fixer's state, and removes it as an activist or operative. After a successful removal the fixer
 * removes itself.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CFixer : CPoliticalActivist
{
    public CFixer()
    {
        m_strName = "Fixer";
        SetType(ActivistType.kActivist_Political_Fixer);
    }

    /// <summary>
    /// Returns false when disabling, for instant fixers, or when the owner or the fixer's piece
    /// cannot be found; otherwise it returns true, even if no rival was found.
    /// </summary>
    public override bool Enable(bool bEnable)
    {
        if (!bEnable)
        {
            return false;
        }

        if (IsInstant())
        {
            return false;
        }

        CPMGamePiece gamePieceFixer = CPMGamePieceManager.g_GameObjectManager.GetPieceByUID(GetID());
        CPlayerInfo pPlayer = World.g_World.GetPlayer(GetOwner());

        if (pPlayer == null || gamePieceFixer == null)
        {
            return false;
        }

        int fixerPartyType = pPlayer.GetPoliticalParty();

        List<int> gamePieceToKillTypes = new List<int>();
        // Any party other than liberal, independents included, targets the second list.
        if (fixerPartyType == (int)PartyCategories.LIBERAL)
        { //liberal "conservative" activists
            gamePieceToKillTypes.Add((int)ActivistType.kActivist_Political_BRS_Menace);
            gamePieceToKillTypes.Add((int)ActivistType.kActivist_Political_PlumberHate);
            gamePieceToKillTypes.Add((int)ActivistType.kActivist_Political_PlumberFake);
            gamePieceToKillTypes.Add((int)ActivistType.kActivist_Political_PlumberForge);
            gamePieceToKillTypes.Add((int)ActivistType.kActivist_Political_PlumberWorst);
        }
        else //conservative "liberal" activists
        { 
            gamePieceToKillTypes.Add((int)ActivistType.kActivist_Political_BRL_Coalition);
            gamePieceToKillTypes.Add((int)ActivistType.kActivist_Political_RadicalCoalition);
            gamePieceToKillTypes.Add((int)ActivistType.kActivist_Political_MoneyCoalition);
            gamePieceToKillTypes.Add((int)ActivistType.kActivist_Political_LGBTQCoalition);
            gamePieceToKillTypes.Add((int)ActivistType.kActivist_Political_MinimumWage);
        }

        // Searches only within the fixer's state and picks the piece closest to the fixer's world
        // position.
        CPMGamePiece gpActivistToRemove = CPMGamePieceManager.g_GameObjectManager.GetClosestGamePiece(
                gamePieceToKillTypes,
                GetState(),
                gamePieceFixer.transform.position
            );

        if (gpActivistToRemove != null)
        {
            // Both checks run independently, so a piece that reports as activist and operative is
            // removed through both calls.
            if (gpActivistToRemove.IsActivist())
            {
                World.g_World.RemoveActivist(gpActivistToRemove.m_uid);
            }
            if (gpActivistToRemove.IsOperative())
            {
                World.g_World.RemoveOperative(gpActivistToRemove.m_uid);
            }

            // The fixer is used up only when a target was found; otherwise it stays on the board.
            World.g_World.RemoveActivist(GetID());
        }

        return true;
    }

    public override bool IsPlantable()
    {
        return true;
    }
}
