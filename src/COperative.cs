/// <summary>
/// Describes one campaign operative, which has an ID string, an owning player, a home state, a
/// current state and a running-mate flag. Apply turns that data into enthusiasm changes. It looks
/// up the current state on the global map and the owner in the global world, then adds enthusiasm
/// for that owner. Both lookups depend on the IDs held here, so SetState and SetOwningPlayer must
/// be called before Apply for the change to land in the intended state and player.
/// </summary>
[System.Serializable]
public class COperative
{
    public COperative( int iOwningPlayer, int iStateID, string strUID)
    {
        m_strUID = strUID;
        // The home and current state both start at the given state. SetState later moves only the
        // current state, so the home state stays where it began.
        m_ulHomeStateID = iStateID;
        m_ulCurrentStateID = iStateID;
        m_ulOwnerID = iOwningPlayer;
        m_bIsVP = false;
    }

    public void SetState(int ulStateIDIn)
    {
        m_ulCurrentStateID = ulStateIDIn;
    }
    public int GetState()
    {
        return m_ulCurrentStateID;
    }

    public string GetID()
    { return m_strUID; }

    public void SetOwningPlayer(int ulIDIn)	//this sets the ownership
    {
        m_ulOwnerID = ulIDIn;
    }
    public int GetOwningPlayer()
    {
        return m_ulOwnerID;
    }

    public void SetIsVP(bool bVP)	//this tells whether or not an operative is a running mate
    {
        m_bIsVP = bVP;
    }
    public bool GetIsVP()
    {
        return m_bIsVP;
    }

    public void SetHomeStateID(int ulHomeStateIDIn)
    {
        m_ulHomeStateID = ulHomeStateIDIn;
    }
    public int GetHomeStateID()
    {
        return m_ulHomeStateID;
    }

    /// <summary>
    /// Returns false, and changes nothing, when the current state ID matches no map state. A
    /// running mate adds ENTHUSIASM_CANDIDATE (3.0) in its own state and half of that (1.5) in each
    /// adjacent state. Any other operative adds ENTHUSIASM_OPERATIVE (2.0) in its own state only.
    /// </summary>
    public bool Apply()
    {
        const float fOperativeEnthusiasm = Constants.ENTHUSIASM_OPERATIVE;
        const float fRunningMateEnthusiasm = Constants.ENTHUSIASM_CANDIDATE;
        CState State = CMap.g_CMap.GetState(GetState());
        CPlayerInfo Owner = World.g_World.GetPlayer(GetOwningPlayer());
        if (State == null)
            return false;
        if (m_bIsVP)
        {
            Owner.AdjustEnthusiasmInState(fRunningMateEnthusiasm, State.GetStateID());
            World.g_World.AdjustPlayerEnthusiasmInAdjacentStates(GetState(),
                                                                 fRunningMateEnthusiasm / 2, GetOwningPlayer());
        }
        else
        {
            Owner.AdjustEnthusiasmInState(fOperativeEnthusiasm, State.GetStateID());
        }
        return true;
    }

    public string GetDisplayString()
    {
        return "" ;
    }

    private int m_ulHomeStateID;
    private int m_ulOwnerID;
    private int m_ulCurrentStateID;
    private string m_strUID;
    private bool m_bIsVP;	//specifies running mate
}
