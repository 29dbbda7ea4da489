/*
 * Tracks the game pieces on the map in a table keyed by UID. It builds scene objects for them from
 * MAP_ICON_DATA records and handles their placement, movement, visibility and selection. Static
 * factory methods fill a MAP_ICON_DATA with a piece type, a UID, a state, a random spot inside
 * that state and an asset name looked up in a static type-to-asset table. AddPiece instantiates
 * the asset, attaches CPMGamePiece and Interactable, registers the piece and passes it to
 * PlacePiece, which parents it under the state's piece container. Awake builds the asset table
 * when it is still null, so the factories that read it need a manager to have woken first. The
 * selected piece, and the selector that follows it, are shared by the selection, removal and
 * visibility methods.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using ObjectTypeID = PIECE_TYPE;
using HqType = HQTYPES;

public class CPMGamePieceManager : MonoBehaviour
{
    ///////////////
    // OBJECT MANAGEMENT
    ///////////////

    //singleton
    public static CPMGamePieceManager g_GameObjectManager;

    /// <summary>
    /// Set and cleared through SelectObject. RemovePiece deselects a piece before destroying it,
    /// and the visibility methods compare against this field to decide whether the selector should
    /// move.
    /// </summary>
    private CPMGamePiece m_activeObject; //currently active game object.

    //this is a dictionary of piece UIDs and their game pieces.
    private Dictionary<string, CPMGamePiece> m_dataMap;

    /// <summary>
    /// Pointed at the active piece with an offset of 10 units up, or at null to hide it.
    /// SelectObject checks it for null, but the visibility methods expect it to be assigned
    /// whenever the active piece changes visibility.
    /// </summary>
    public FollowGamePiece m_selector;

    void Awake()
    {
        // Only the first manager to wake becomes the global instance. A later one still builds its
        // own piece table but cannot be reached through the global.
        if (g_GameObjectManager == null)
        {
            g_GameObjectManager = this;
        }

        // The asset-name table is static and shared, so it is built once for the process. The
        // factory methods index it and depend on this having run.
        if (g_IconTypeToPrefabMap == null)
        {
            InitMapIconToPrefabMap();
        }

        // Each manager starts with an empty table keyed by piece UID. AddPiece adds to it,
        // RemovePiece removes from it, and every query scans or indexes it.
        m_dataMap = new Dictionary<string, CPMGamePiece>(); //YES LETS DO IT
    }


    //used when placing pieces based off model mapicon information
    //Save Code Loads this data, takes models and places them in the world.
    public CPMGamePiece AddPiece(MAP_ICON_DATA data)
    {
        //please remove any pre-existing gameObject at this location. This should never happen but I have seen a crash.
        if (data.strIconUID != null && data.strIconUID != "")
        {
            // A piece already registered under this UID is destroyed and unregistered, and its
            // local position is copied into data so the replacement appears where the old one
            // stood. Without the Remove, the Add further down would throw for the duplicate key.
            CPMGamePiece otherPiece = GetPieceByUID(data.strIconUID);
            if (otherPiece != null)
            {
                data.vPos = (SerializableVector3)otherPiece.transform.localPosition; //Prevent the overlap in game.
                Destroy(otherPiece.gameObject);
                m_dataMap.Remove(data.strIconUID);
            }
        }

        //create this game object
        GameObject instantiatedGameObject = null;
        // Candidates are built by BobbleheadHelper from the candidate info instead of being loaded
        // from a bundle. The party passed is PARTY_LEFT for Blue_Candidate, PARTY_RIGHT for
        // Red_Candidate and PARTY_INVALID for any other type, such as a running mate that
        // CreateOperativeIconData flags as a candidate.
        if (data.isCandidate)
        {
            CCandidateInfo candidateInfo = DataManager.GetCandidateInfo(data.strIconAsset);

            //determine which prefab to use for the candidate.
            if (data.iType == (int)ObjectTypeID.Blue_Candidate)
            {
                instantiatedGameObject = BobbleheadHelper.GetOrBuildBobblehead(candidateInfo, null, PartyCategories.PARTY_LEFT);
            }
            else if (data.iType == (int)ObjectTypeID.Red_Candidate)
            {
                instantiatedGameObject = BobbleheadHelper.GetOrBuildBobblehead(candidateInfo, null, PartyCategories.PARTY_RIGHT);
            }
            else
            {
                instantiatedGameObject = BobbleheadHelper.GetOrBuildBobblehead(candidateInfo, null, PartyCategories.PARTY_INVALID);
            }
        }
        else
        {
            //hq are loaded from bundles, too.
            Object prefab = AssetBundleManager.LoadAsset(data.strIconAsset, data.strIconAssetBundle);

            //LOAD TEMP BOBBLEHEAD
            if (prefab == null)
            {
                // When the named asset cannot be loaded, a second asset from the same bundle is
                // tried before giving up.
                prefab = AssetBundleManager.LoadAsset("Temp_Bobblehead", data.strIconAssetBundle);
            }

            // data may be bad. move on.
            if (prefab == null)
            {
                // This return happens before anything is registered, so the table gains nothing. A
                // piece removed above for the same UID stays removed, and callers must handle the
                // null result.
                return null;
            }

            //if the data has changed, you may have bad map icons. move on.
            instantiatedGameObject = Instantiate((GameObject)prefab);
        }

        //if the prefab is missing a component, add one:
        CPMGamePiece newCPMObject = instantiatedGameObject.GetComponent<CPMGamePiece>();
        // A prefab may lack the piece component, so one is added here. The code below relies on it
        // for the UID, the state and the type.
        if (newCPMObject == null)
        {
            newCPMObject = instantiatedGameObject.AddComponent<CPMGamePiece>();
        }
        //initialize data.
        newCPMObject.m_iStateID = data.iStateID;
        newCPMObject.m_iObjectType = data.iType;
        // When data has no UID, one is generated from the type, a player slot of 0, the state and
        // the current turn. A supplied UID is kept as it is, so pieces loaded from save data keep
        // their identity.
        newCPMObject.m_uid = (data.strIconUID == null || data.strIconUID == "") ?
            Helpers.CreatePieceUID(data.iType, 0, data.iStateID, Game.g_game.GetCurrentTurn()) :
            data.strIconUID;
        // Dictionary.Add throws on a key that is already present. The removal at the top handles a
        // supplied UID that is already registered.
        m_dataMap.Add(newCPMObject.m_uid, newCPMObject);

        //base2: add to Map
        CState newState = CMap.g_CMap.GetState(newCPMObject.m_iStateID);

        //Place model in scene and specify which state it belongs to
        PlacePiece(newCPMObject, (Vector3)data.vPos, newState ? newState.GetGamePieceParent() : null);

        // Assign Listeners to the Interactable
        Interactable interactable = null;
        // The Interactable and each of its events are created only when missing, because
        // AddListener on a null event would throw. Listeners already on the prefab's events are
        // kept.
        interactable = instantiatedGameObject.GetComponent<Interactable>();
        if (interactable == null)
        {
            interactable = instantiatedGameObject.AddComponent<Interactable>();
        }

        if (interactable.OnCursorClick == null)
        {
            interactable.OnCursorClick = new UnityEvent();
        }
        interactable.OnCursorClick.AddListener(newCPMObject.Select);

        if (interactable.OnCursorOver == null)
        {
            interactable.OnCursorOver = new UnityEvent();
        }
        // Hovering enlarges the piece to 1.15 times its size, and leaving restores 1.00. Each
        // closure captures newCPMObject, so these listeners act on this piece only.
        interactable.OnCursorOver.AddListener(
        delegate ()
        {
            newCPMObject.SetScale(1.15f);
        }
        );

        if (interactable.OnCursorExit == null)
        {
            interactable.OnCursorExit = new UnityEvent();
        }
        interactable.OnCursorExit.AddListener(
        delegate ()
        {
            newCPMObject.SetScale(1.00f);
        }
        );

        // Only object types 0 and 1 get a double-click handler. A new event replaces any the
        // prefab had, so earlier double-click listeners are dropped.
        if (newCPMObject.m_iObjectType == 1 || newCPMObject.m_iObjectType == 0)
        {
            interactable.OnCursorDoubleClick = new UnityEvent();
            interactable.OnCursorDoubleClick.AddListener(
            delegate ()
            {
                PopupManager.UnhidePopup_CandidateDetails(newCPMObject);
            }
            );
        }
        interactable.bCycleClicks = true;
        //hide if necessary
        if (data.isInvisible)
        {
            // The new piece cannot be the active one yet, so this only moves it and its mesh
            // children to the hidden layer and disables its root collider.
            SetPieceInvisible(instantiatedGameObject);
        }

        //disable if necessary
        if (!data.playSound)
        {
            // Audio3D components on the active objects of the hierarchy, including the root, are
            // disabled. The piece stays silent until something enables them again.
            Audio3D[] sound3D = instantiatedGameObject.GetComponentsInChildren<Audio3D>();
            int soundComponentCount = sound3D.Length;
            for (int i = 0; i < soundComponentCount; ++i)
            {
                sound3D[i].enabled = false;
            }
        }

        return newCPMObject;
    }

    //SOS this is the only way to add something into the world.
    public void PlacePiece(CPMGamePiece piece, Vector3 localPosition, GameObject parent = null)
    {
        //base3: enforce heirarchy using parenthood: link node to the GO
        Transform transformTarget = null;
        // A null parent puts the piece at the scene root, where localPosition acts as a world
        // position.
        if (parent != null)
        {
            transformTarget = parent.transform;
        }
        // Reparenting keeps the world position, which is why the local position is assigned only
        // after the parent is set. In the other order, the coordinates would end up relative to
        // the old parent.
        piece.gameObject.transform.parent = transformTarget;
        piece.gameObject.transform.localPosition = localPosition;

        //We now have a camera that shouldn't be oriented this way.
        //randomize the orientation of the HQ models
        if (piece.m_iObjectType == (int)ObjectTypeID.HQ1_Model_Blue
            || piece.m_iObjectType == (int)ObjectTypeID.HQ2_Model_Blue
            || piece.m_iObjectType == (int)ObjectTypeID.HQ3_Model_Blue
            || piece.m_iObjectType == (int)ObjectTypeID.HQ1_Model_Red
            || piece.m_iObjectType == (int)ObjectTypeID.HQ2_Model_Red
            || piece.m_iObjectType == (int)ObjectTypeID.HQ3_Model_Red)
        {
            // Only the first three HQ model types of each party get a random roll about z, between
            // -25 and 25 degrees. The other HQ types keep the prefab's rotation.
            Vector3 tipRotation = piece.gameObject.transform.localEulerAngles;
            tipRotation.z = Random.Range(-25.0f, 25.0f);
            piece.gameObject.transform.localEulerAngles = tipRotation;
        }
        //randomize the orientation of the ads
        else if (piece.m_iObjectType == (int)ObjectTypeID.Campaign_Ad_Red ||
            piece.m_iObjectType == (int)ObjectTypeID.Red_Ad ||
            piece.m_iObjectType == (int)ObjectTypeID.Campaign_Ad_Blue ||
            piece.m_iObjectType == (int)ObjectTypeID.Blue_Ad
            )
        {
            // Ads get a fixed base orientation of (270, 90, 90), with x jittered by up to 35
            // degrees either way. For example, a draw of 12 gives (282, 90, 90).
            Vector3 posterRotation = new Vector3(270f, 90f, 90f);
            posterRotation.x = posterRotation.x + Random.Range(-35.0f, 35.0f);
            piece.gameObject.transform.localEulerAngles = posterRotation;
        }
    }

    /// <summary>
    /// Removes a piece by UID. A null UID logs a warning, and an unknown UID returns silently, so a
    /// second removal of the same UID does nothing.
    /// </summary>
    public void RemovePiece(string pieceID)
    {
        if (pieceID == null)
        {
            Debug.LogWarning("Cannot call RemovePiece with null pieceID.");
            return;
        }
        CPMGamePiece obj = GetPieceByUID(pieceID);

        //error-check the call
        if (obj == null)
        {
            return;
        }

        // If this is the Active Object, deselect first!
        //May need to hide selector too.
        if (m_activeObject != null && m_activeObject.m_uid == pieceID)
        {
            // Deselecting first clears m_activeObject and detaches the selector, so neither refers
            // to the destroyed object. SelectObject(null) also calls
            // World.SelectLocalPlayerCandidate(true).
            SelectObject(null);
        }

        //base2: remove gameObject
        Destroy(obj.gameObject);
        // Destroy takes effect at the end of the frame, but the table entry goes at once, so
        // lookups stop finding the piece immediately.
        m_dataMap.Remove(pieceID);
    }

    /// <summary>
    /// Moves a piece to a local position inside another state, flying it there on a plane object
    /// when one is available. The state ID changes right away, so GetClosestGamePiece and similar
    /// queries see the new state while the piece is still in flight.
    /// </summary>
    public void MovePiece(CPMGamePiece piece, Vector3 newLocalPosition, int stateIDIn, UnityAction moveCompleteCallback = null)
    {
        CState newState = CMap.g_CMap.GetState(stateIDIn);

        //Get map info

        piece.m_iStateID = stateIDIn;
        GameObject parentGameObject = newState.GetGamePieceParent();

        // make a new object to handle the movement of the game piece, fires callback when completed
        GameObject planeGO = (GameObject)Instantiate(AssetBundleManager.LoadAsset("Travel_Plane", "candidates"));
        // When the loaded plane has no PlaneMovement, the piece is placed directly and the
        // callback runs before the method returns, so the caller sees completion within the same
        // call.
        PlaneMovement planeMovement = planeGO.GetComponent<PlaneMovement>();
        if (planeMovement == null)
        {
            PlacePiece(piece, newLocalPosition, parentGameObject);
            if (moveCompleteCallback != null)
            {
                moveCompleteCallback();
            }
            return;
        }

        // set movement paramters on the plane, and attached the piece to move to it
        planeMovement.worldPositionStartingPoint = piece.gameObject.transform.position;
        // The plane starts at the piece's current world position, so the flight begins where the
        // piece stands.
        planeGO.transform.position = planeMovement.worldPositionStartingPoint;

        // TransformPoint turns the local target into world space. With the parent at (100, 0, 0),
        // unrotated and unscaled, a local (5, 0, 2) becomes (105, 0, 2).
        Vector3 destWorldPoint = parentGameObject.transform.TransformPoint(newLocalPosition);
        planeMovement.worldPositionTarget = destWorldPoint;

        // Parenting the plane under the destination container keeps its world position, and the
        // plane then follows that container.
        planeGO.transform.parent = parentGameObject.transform;

        // add functors for when the sucker finished
        planeMovement.StartMovement();
        // The piece's scale is reset and its collider disabled for the flight. The collider comes
        // back through the completion chain built below.
        piece.ResetScale();
        piece.GetComponent<Collider>().enabled = false;
        // Using += on a null delegate creates a new one, so this works when the caller passed no
        // callback. The caller's callback, if any, runs first, then the collider is re-enabled,
        // then the starting scale is restored.
        moveCompleteCallback += delegate
        {
            piece.GetComponent<Collider>().enabled = true;
        };
        moveCompleteCallback += delegate
        {
            piece.ResetStartingScale();
        };

        // The piece rides on the plane. The combined callback is handed over only after all three
        // parts are added, because delegates are immutable and an earlier hand-off would miss the
        // later additions.
        planeMovement.SetPassenger(piece.gameObject);
        planeMovement.AddMoveCompleteCallback(moveCompleteCallback);
    }

    public CPMGamePiece GetActivePiece()
    {
        return m_activeObject;
    }

    /// <summary>
    /// Puts a piece and its mesh-bearing objects on the visible board layer and enables its root
    /// collider. If the piece is the active one, the selector is reattached.
    /// </summary>
    public void SetPieceVisible(GameObject piece)
    {
        piece.layer = LayerMask.NameToLayer("GameboardObject");
        // Only objects holding a MeshRenderer are re-layered. GetComponentsInChildren includes the
        // root but skips inactive children by default, and a child without a MeshRenderer keeps
        // its layer.
        int childCount = piece.GetComponentsInChildren<MeshRenderer>().Length;
        for (int i = 0; i < childCount; ++i)
        {
            piece.GetComponentsInChildren<MeshRenderer>()[i].gameObject.layer = piece.layer;
        }
        //Needed to enable the collider on child NamedBobbleheads for proper edit mode rendering
        Collider childCollider = piece.GetComponent<Collider>();
        // Only the root collider is touched; colliders on children keep their state.
        if (childCollider != null)
        {
            childCollider.enabled = true;
        }
        //Only call SetPieceToFollow if we are visible and we are the active object
        if (m_activeObject != null && m_activeObject.gameObject == piece)
        {
            // The selector returns to the active piece at 10 units above it, the same offset
            // SelectObject uses.
            m_selector.SetPieceToFollow(m_activeObject.gameObject, Vector3.up * 10f);
        }

    }

    /// <summary>
    /// Does the opposite of SetPieceVisible: it moves the piece to the hidden layer and disables
    /// its root collider. If the piece is active, the selector is detached but the piece stays
    /// selected.
    /// </summary>
    public void SetPieceInvisible(GameObject piece)
    {
        piece.layer = LayerMask.NameToLayer("InvisibleGameboardObject");
        int childCount = piece.GetComponentsInChildren<MeshRenderer>().Length;
        for (int i = 0; i < childCount; ++i)
        {
            piece.GetComponentsInChildren<MeshRenderer>()[i].gameObject.layer = piece.layer;
        }
        //Needed to disable the collider on child NamedBobbleheads
        Collider childCollider = piece.GetComponent<Collider>();
        if (childCollider != null)
        {
            childCollider.enabled = false;
        }
        //Only call SetPieceToFollow if we are visible (or we won't see the effect) and not the active object
        if (m_activeObject != null && m_activeObject.gameObject == piece)
        {
            // m_activeObject stays set, so a later SetPieceVisible on the same piece brings the
            // selector back.
            m_selector.SetPieceToFollow(null, Vector3.zero);
        }
    }

    ///////////////
    // Query Tools
    ///////////////

    //QUERY TOOLS
    public CPMGamePiece GetPieceByUID(string uid)
    {
        // Returns null for a null or unknown UID instead of throwing. The null check matters
        // because ContainsKey throws on a null key, and AddPiece and RemovePiece rely on this
        // behaviour.
        if (uid != null && m_dataMap.ContainsKey(uid))
        {
            return m_dataMap[uid];
        }
        return null;
    }

    //Used by event log so far. Could be useful elsewhere
    public List<CPMGamePiece> GetPiecesByPlayer(int playerID)
    {
        // Scans every registered piece and compares its owner's ID with playerID. The list order
        // follows dictionary enumeration, and an empty list comes back when nothing matches.
        List<CPMGamePiece> piecesFromPlayer = new List<CPMGamePiece>();

        foreach (KeyValuePair<string, CPMGamePiece> kvp in m_dataMap)
        {
            CPMGamePiece piece = kvp.Value;
            if (piece.GetPlayerOwner().GetID() == playerID)
            {
                piecesFromPlayer.Add(piece);
            }
        }

        return piecesFromPlayer;
    }

    /// <summary>
    /// Wraps the single type in a one-element list and uses the overload below.
    /// </summary>
    public CPMGamePiece GetClosestGamePiece(int type, int state, UnityEngine.Vector3 location)
    {
        return GetClosestGamePiece(new List<int> { type }, state, location);
    }

    /// <summary>
    /// A linear scan finds the piece, of any listed type and in the given state, that is nearest a
    /// world-space point. Strict less-than keeps the first one found on a tie, and null comes back
    /// when nothing matches. With matches at distances 7 and then 3, min drops from MaxValue to 7,
    /// then to 3, and the second piece is returned.
    /// </summary>
    public CPMGamePiece GetClosestGamePiece(List<int> types, int state, UnityEngine.Vector3 location)
    {
        CPMGamePiece closest = null;
        float min = float.MaxValue;

        foreach (KeyValuePair<string, CPMGamePiece> kvp in m_dataMap)
        {
            CPMGamePiece obj = kvp.Value;

            if (obj.m_iStateID == state && types.Contains(obj.m_iObjectType))
            {
                float distance = UnityEngine.Vector3.Distance(obj.gameObject.transform.position, location);
                if (distance < min)
                {
                    min = distance;
                    closest = obj;
                }
            }
        }

        return closest;
    }

    /// <summary>
    /// A single toggle. Passing null, or the active piece again when it is not a candidate,
    /// deselects. Any other piece becomes the active piece, gets the selector, opens the matching
    /// panel and plays a sound.
    /// </summary>
    public void SelectObject(CPMGamePiece in_selectedObject, bool playSound = true)
    {
        //is it already held? if so, ignore. else, put it down. single toggle.
        if (m_activeObject) //if we had a game object dragged...
        {
            //... and we clicked somewhere else, then put down the game object
            if (in_selectedObject == null || (in_selectedObject.m_uid == m_activeObject.m_uid && !in_selectedObject.IsCandidate()))
            {
                // Deselecting clears the selector, calls World.SelectLocalPlayerCandidate(true)
                // and returns without a sound. Reselecting the active candidate does not reach
                // here and is selected again below. When nothing was active, a null argument skips
                // this block, and the code below clears the selection without a panel or sound.
                m_activeObject = null;
                if (m_selector)
                {
                    m_selector.SetPieceToFollow(null, Vector3.zero);
                }
                World.g_World.SelectLocalPlayerCandidate(true);
                return;
            }
        }

        //otherwise barf on the new object
        m_activeObject = in_selectedObject;
        if (m_selector)
        {
            // A piece on the hidden layer becomes active but gets no selector; SetPieceVisible
            // reattaches it later.
            if (in_selectedObject == null || in_selectedObject.gameObject.layer == LayerMask.NameToLayer("InvisibleGameboardObject"))
            {
                m_selector.SetPieceToFollow(null, Vector3.zero);
            }
            else
            {
                m_selector.SetPieceToFollow(m_activeObject.gameObject, Vector3.up * 10f);
            }
        }

        if (in_selectedObject != null)
        {
            // The branches are tried in order, so a piece that passes several checks takes the
            // first match. A local candidate plays its sound but opens no panel, and an unmatched
            // type plays nothing.
            SoundFxType soundType = SoundFxType.Click_Seq;
            //Show position paths and state info, etc. etc.

            if (in_selectedObject.IsCandidate())
            {
                if (false == in_selectedObject.IsLocalCandidate())
                {
                    SelectedObjectPanel.onSelectCandidate(in_selectedObject);
                    soundType = SoundFxType.Select_OpponentCandidate;
                }
                else
                {
                    soundType = SoundFxType.Select_PlayerCandidate;
                }
            }
            else if (in_selectedObject.IsRunningMate())
            {
                SelectedObjectPanel.onSelectRunningMate(in_selectedObject);
                // Ownership is compared by reference with the current player to choose between the
                // player sound and the opponent sound.
                if (in_selectedObject.GetPlayerOwner() == World.g_World.GetCurrentPlayer())
                {
                    soundType = SoundFxType.Select_PlayerRunningMate;
                }
                else
                {
                    soundType = SoundFxType.Select_OpponentRunningMate;
                }
            }
            else if (in_selectedObject.IsHQ())
            {
                SelectedObjectPanel.onSelectHQ(in_selectedObject);
                soundType = SoundFxType.Select_HQ;
            }
            else if (in_selectedObject.IsActivist() || in_selectedObject.IsOperative())
            {
                SelectedObjectPanel.onSelectOperative(in_selectedObject);
                soundType = SoundFxType.Select_Activist;
            }
            else if (in_selectedObject.IsAd())
            {
                SelectedObjectPanel.onSelectAdvertisement(in_selectedObject);
                soundType = SoundFxType.Select_Ad;
            }
            else if (in_selectedObject.IsInterview())
            {
                SelectedObjectPanel.onSelectInterview(in_selectedObject);
                soundType = SoundFxType.Select_Interview;
            }
            else if (in_selectedObject.IsTownHall())
            {
                SelectedObjectPanel.onSelectTownHall(in_selectedObject);
                soundType = SoundFxType.Select_TownHall;
            }
            else if (in_selectedObject.IsPoliticalOpportunity())
            {
                SelectedObjectPanel.onSelectPoliticalOpportunity(in_selectedObject);
                soundType = SoundFxType.Select_TownHall;
            }
            else
            {
                playSound = false;
            }

            if (playSound)
            {
                SoundSystem.PlaySound(soundType);
            }
        }
    }


    //STATIC MEMBER FUNCTIONS "FACTORIES"
    public static MAP_ICON_DATA CreateCandidateIconData(CCandidateInfo candidateInfo, int stateID)
    {
        // BLUE_PARTY maps to Blue_Candidate and any other party to Red_Candidate. The UID uses the
        // player found by party and the current week. The asset is the candidate's internal name,
        // and no bundle is set because AddPiece builds candidates through BobbleheadHelper.
        MAP_ICON_DATA piece = new MAP_ICON_DATA();
        piece.iStateID = stateID;
        piece.iType = (int)((candidateInfo.m_politicalParty == PoliticalParties.BLUE_PARTY) ? ObjectTypeID.Blue_Candidate : ObjectTypeID.Red_Candidate);
        piece.strIconUID = Helpers.CreatePieceUID(piece.iType, World.g_World.FindPlayerByParty(candidateInfo.m_politicalParty), stateID, World.g_World.GetCurrentWeek());
        piece.strIconAsset = candidateInfo.m_internalName;

        CState state = CMap.g_CMap.GetState(piece.iStateID);
        // Each factory places its piece at a random point inside its starting state. AddPiece
        // keeps that point unless the UID replaces an existing piece, in which case the old
        // position is used.
        piece.vPos = (SerializableVector3)state.GetRandomPointInState(); //use vector math to assign a location
        piece.isCandidate = true;

        return piece;
    }

    /// <summary>
    /// Maps one of nine HQ kinds, plus the owner's party, to a model type. The blue party gets the
    /// blue model and any other party the red one. An HQ kind outside the switch leaves iType at
    /// its default.
    /// </summary>
    public static MAP_ICON_DATA CreateHQIconData(int iHQType, int stateID, int iPlayerID)
    {
        int iPartyType = World.g_World.GetPlayer(iPlayerID).GetPoliticalParty();
        MAP_ICON_DATA piece = new MAP_ICON_DATA();
        piece.iStateID = stateID;
        switch (iHQType) //convert HQType to MapIconType
        {
            case (int)HqType.BASIC_OFFICE:
                piece.iType = (iPartyType == (int)PoliticalParties.BLUE_PARTY) ?
                    (int)ObjectTypeID.HQ1_Model_Blue : (int)ObjectTypeID.HQ1_Model_Red;
                break;
            case (int)HqType.POLLING_OFFICE:
                piece.iType = (iPartyType == (int)PoliticalParties.BLUE_PARTY) ?
                    (int)ObjectTypeID.HQ2_Model_Blue : (int)ObjectTypeID.HQ2_Model_Red;
                break;
            case (int)HqType.CAMPAIGN_HEADQUARTERS:
                piece.iType = (iPartyType == (int)PoliticalParties.BLUE_PARTY) ?
                    (int)ObjectTypeID.HQ3_Model_Blue : (int)ObjectTypeID.HQ3_Model_Red;
                break;
            case (int)HqType.BASIC_BLUE_THINKTANK:
                piece.iType = (iPartyType == (int)PoliticalParties.BLUE_PARTY) ?
                    (int)ObjectTypeID.HQ4_Model_Blue : (int)ObjectTypeID.HQ4_Model_Red;
                break;
            case (int)HqType.ADVANCED_THINKTANK:
                piece.iType = (iPartyType == (int)PoliticalParties.BLUE_PARTY) ?
                    (int)ObjectTypeID.HQ5_Model_Blue : (int)ObjectTypeID.HQ5_Model_Red;
                break;
            case (int)HqType.TOP_THINKTANK:
                piece.iType = (iPartyType == (int)PoliticalParties.BLUE_PARTY) ?
                    (int)ObjectTypeID.HQ6_Model_Blue : (int)ObjectTypeID.HQ6_Model_Red;
                break;
            case (int)HqType.BASIC_OUTREACH_CENTER:
                piece.iType = (iPartyType == (int)PoliticalParties.BLUE_PARTY) ?
                    (int)ObjectTypeID.HQ7_Model_Blue : (int)ObjectTypeID.HQ7_Model_Red;
                break;
            case (int)HqType.MID_TIER_OUTREACH_CENTER:
                piece.iType = (iPartyType == (int)PoliticalParties.BLUE_PARTY) ?
                    (int)ObjectTypeID.HQ8_Model_Blue : (int)ObjectTypeID.HQ8_Model_Red;
                break;
            case (int)HqType.MAX_OUTREACH_CENTER:
                piece.iType = (iPartyType == (int)PoliticalParties.BLUE_PARTY) ?
                    (int)ObjectTypeID.HQ9_Model_Blue : (int)ObjectTypeID.HQ9_Model_Red;
                break;
        }
        // The UID inputs include no week or turn. A second HQ of the same type for the same player
        // and state therefore gets identical inputs, and if that yields the same UID, AddPiece
        // replaces the earlier piece in place.
        piece.strIconUID = Helpers.CreatePieceUID(piece.iType, iPlayerID, stateID, 0);
        piece.strIconAsset = g_IconTypeToPrefabMap[piece.iType];
        // Asset names come from the static table, so HQ4 to HQ9 load think tank and outreach
        // center models from this bundle.
        piece.strIconAssetBundle = "hq_models";

        CState state = CMap.g_CMap.GetState(piece.iStateID);
        piece.vPos = (SerializableVector3)state.GetRandomPointInState(); //use vector math to assign a location

        return piece;
    }

    /// <summary>
    /// Builds activist data with a UID supplied by the caller and a type chosen by Helpers from the
    /// activist kind and the party. It also advances the game's turn counter by one, which changes
    /// the turn value AddPiece uses for generated UIDs.
    /// </summary>
    public static MAP_ICON_DATA CreateActivistIconData(CPlayerInfo owningPlayer, int startingState, int activistType, string activistUID)
    {
        MAP_ICON_DATA piece = new MAP_ICON_DATA();
        piece.iStateID = startingState;
        piece.strIconUID = activistUID;
        Game.g_game.SetCurrentTurn(Game.g_game.GetCurrentTurn() + 1);

        CState state = CMap.g_CMap.GetState(startingState);
        piece.vPos = (SerializableVector3)state.GetRandomPointInState(); //use vector math to assign a location
        piece.iType = (int)Helpers.GetOperativePieceType((PA_TYPE)activistType, owningPlayer.GetPoliticalParty());

        if (activistType == (int)PA_TYPE.PA_INTIMIDATOR)
        {
            // Intimidators are flagged invisible, so AddPiece puts them on the hidden layer with
            // the collider off.
            piece.isInvisible = true;

        }

        piece.strIconAsset = g_IconTypeToPrefabMap[piece.iType];
        piece.strIconAssetBundle = "candidates";

        return piece;
    }

    /// <summary>
    /// A VP operative becomes a running mate: it uses the running mate's asset and takes the
    /// candidate path in AddPiece, where its type selects PARTY_INVALID. Other operatives use the
    /// party's operative bobblehead. RED_PARTY picks red and any other party blue. Like the
    /// activist factory, this advances the turn counter by one.
    /// </summary>
    public static MAP_ICON_DATA CreateOperativeIconData(CPlayerInfo owningPlayer, int startingState, string operativeUID)
    {
        MAP_ICON_DATA piece = new MAP_ICON_DATA();
        piece.iStateID = startingState;
        COperative operative = World.g_World.GetOperative(operativeUID);
        string operativeAsset = "";

        if (operative.GetIsVP())
        {
            piece.iType = (owningPlayer.GetPoliticalParty() == (int)PoliticalParties.RED_PARTY) ? (int)ObjectTypeID.Red_RunningMate : (int)ObjectTypeID.Blue_RunningMate;
            operativeAsset = owningPlayer.GetRunningMate().m_internalName;
            piece.isCandidate = true;
        }
        else
        {
            piece.iType = (owningPlayer.GetPoliticalParty() == (int)PoliticalParties.RED_PARTY) ? (int)ObjectTypeID.HQOperative_Icon_red : (int)ObjectTypeID.HQOperative_Icon_blue;
            operativeAsset = g_IconTypeToPrefabMap[piece.iType];
        }

        piece.strIconUID = operativeUID;
        Game.g_game.SetCurrentTurn(Game.g_game.GetCurrentTurn() + 1);

        CState state = CMap.g_CMap.GetState(startingState);
        piece.vPos = (SerializableVector3)state.GetRandomPointInState(); //use vector math to assign a location


        piece.strIconAsset = operativeAsset;
        piece.strIconAssetBundle = "candidates";

        return piece;
    }

    /// <summary>
    /// A single-state ad uses the campaign ad type and any other ad the plain ad type, red for
    /// RED_PARTY and blue otherwise. The UID is supplied by the caller, and the turn counter
    /// advances by one.
    /// </summary>
    public static MAP_ICON_DATA CreateAdIcon(CPlayerInfo owningPlayer, bool isSingleState, int startingState, string adUID)
    {
        MAP_ICON_DATA piece = new MAP_ICON_DATA();
        piece.iStateID = startingState;
        if (isSingleState)
        {
            piece.iType = (owningPlayer.GetPoliticalParty() == (int)PoliticalParties.RED_PARTY) ? (int)ObjectTypeID.Campaign_Ad_Red : (int)ObjectTypeID.Campaign_Ad_Blue;
        }
        else
        {
            piece.iType = (owningPlayer.GetPoliticalParty() == (int)PoliticalParties.RED_PARTY) ? (int)ObjectTypeID.Red_Ad : (int)ObjectTypeID.Blue_Ad;
        }

        piece.strIconUID = adUID;
        Game.g_game.SetCurrentTurn(Game.g_game.GetCurrentTurn() + 1);

        CState state = CMap.g_CMap.GetState(startingState);
        piece.vPos = (SerializableVector3)state.GetRandomPointInState(); //use vector math to assign a location

        piece.strIconAsset = g_IconTypeToPrefabMap[piece.iType];
        piece.strIconAssetBundle = "ads";

        return piece;
    }

    // Static so it can be called from PopupInterview.
    public static string GetInterviewID(int targetPlayer, int startingState, int targetParty)
    {
        // The party value fills the player slot and the week is 0, so the ID depends on party and
        // state alone. PopupInterview and CreateInterviewIcon therefore get the same ID for the
        // same party and state.
        return Helpers.CreatePieceUID((targetParty == (int)PoliticalParties.RED_PARTY) ?
            (int)ObjectTypeID.Red_Interview :
            (int)ObjectTypeID.Blue_Interview, targetParty, startingState, 0);
    }

    /// <summary>
    /// Builds interview data for the target player's party. The UID comes from GetInterviewID, so a
    /// repeat interview in the same state reuses the same UID inputs.
    /// </summary>
    public static MAP_ICON_DATA CreateInterviewIcon(int targetPlayer, int startingState)
    {
        MAP_ICON_DATA piece = new MAP_ICON_DATA();
        piece.iStateID = startingState;
        int party = World.g_World.GetPlayer(targetPlayer).GetPoliticalParty();
        piece.iType = (party == (int)PoliticalParties.RED_PARTY) ?
            (int)ObjectTypeID.Red_Interview :
            (int)ObjectTypeID.Blue_Interview;
        piece.strIconUID = GetInterviewID(targetPlayer, startingState, party);

        CState state = CMap.g_CMap.GetState(startingState);
        piece.vPos = (SerializableVector3)state.GetRandomPointInState(); //use vector math to assign a location

        piece.strIconAsset = g_IconTypeToPrefabMap[piece.iType];
        piece.strIconAssetBundle = "interviews";
        return piece;
    }

    /// <summary>
    /// Builds town hall data for the target player's party. A party other than blue or red leaves
    /// iType at its default. The UID uses -1 in the player slot and the current week, so it varies
    /// with type, state and week.
    /// </summary>
    public static MAP_ICON_DATA CreateTownHallIcon(int targetPlayer, int startingState, int size)
    {
        MAP_ICON_DATA piece = new MAP_ICON_DATA();
        piece.iStateID = startingState;
        int party = World.g_World.GetPlayer(targetPlayer).GetPoliticalParty();
        switch (party)
        {
            case (int)PoliticalParties.BLUE_PARTY:
                piece.iType = (int)ObjectTypeID.TownHall_Blue;
                break;
            case (int)PoliticalParties.RED_PARTY:
                piece.iType = (int)ObjectTypeID.TownHall_Red;
                break;
        }
        piece.strIconUID = Helpers.CreatePieceUID(piece.iType, -1, piece.iStateID, World.g_World.GetCurrentWeek());

        CState state = CMap.g_CMap.GetState(startingState);
        piece.vPos = (SerializableVector3)state.GetRandomPointInState(); //use vector math to assign a location

        piece.strIconAsset = g_IconTypeToPrefabMap[piece.iType];
        piece.strIconAssetBundle = "hq_models";

        return piece;
    }

    /// <summary>
    /// Always uses the yellow question mark type. Its UID uses -1 in the player slot and the
    /// current week.
    /// </summary>
    public static MAP_ICON_DATA CreatePoliticalOpportunityIcon(int targetPlayer, int startingState)
    {
        MAP_ICON_DATA piece = new MAP_ICON_DATA();
        piece.iStateID = startingState;
        piece.iType = (int)ObjectTypeID.QuestionMark_Yellow;
        piece.strIconUID = Helpers.CreatePieceUID(piece.iType, -1, piece.iStateID, World.g_World.GetCurrentWeek());

        CState state = CMap.g_CMap.GetState(startingState);
        piece.vPos = (SerializableVector3)state.GetRandomPointInState(); //use vector math to assign a location

        piece.strIconAsset = g_IconTypeToPrefabMap[piece.iType];
        piece.strIconAssetBundle = "hq_models";

        return piece;
    }

    /// <summary>
    /// Builds an unowned grey operative. PA_RANDOM_ACTIVISTS_START maps to the grey fixer, and any
    /// PA type outside the switch leaves iType at its default.
    /// </summary>
    public static MAP_ICON_DATA CreateOperativeOpportunityIcon(int startingState, PA_TYPE type)
    {
        MAP_ICON_DATA piece = new MAP_ICON_DATA();
        piece.iStateID = startingState;

        switch (type)
        {
            case PA_TYPE.PA_INTIMIDATOR:
                piece.iType = (int)ObjectTypeID.INTIMIDATOR_OP_Model_Grey;
                break;
            case PA_TYPE.PA_CHEERLEADER:
                piece.iType = (int)ObjectTypeID.CHEERLEADER_OP_Model_Grey;
                break;
            case PA_TYPE.PA_SPINDOCTOR:
                piece.iType = (int)ObjectTypeID.SPINDOCTOR_OP_Model_Grey;
                break;
            case PA_TYPE.PA_SMEARMERCHANT:
                piece.iType = (int)ObjectTypeID.SMEARMERCHANT_OP_Model_Grey;
                break;
            case PA_TYPE.PA_RANDOM_ACTIVISTS_START:
                piece.iType = (int)ObjectTypeID.FIXER_OP_Model_Grey;
                break;
        }
        piece.strIconUID = Helpers.CreatePieceUID(piece.iType, -1, piece.iStateID, World.g_World.GetCurrentWeek());

        CState state = CMap.g_CMap.GetState(startingState);
        piece.vPos = (SerializableVector3)state.GetRandomPointInState(); //use vector math to assign a location

        piece.strIconAsset = g_IconTypeToPrefabMap[piece.iType];
        piece.strIconAssetBundle = "candidates";

        return piece;
    }
    //Goes with the factories long lookup list, but better
    private static Dictionary<int, string> g_IconTypeToPrefabMap;

    /// <summary>
    /// Rebuilds the table from scratch, so repeated calls never hit Add's duplicate-key exception,
    /// and each call replaces the shared table for every manager. Candidate and running mate types
    /// have no entry, which is why their factories take asset names from the candidate info.
    /// </summary>
    public static void InitMapIconToPrefabMap()
    {
        g_IconTypeToPrefabMap = new Dictionary<int, string>();
        // For each party, HQ1 to HQ3 map to HQ models, HQ4 to HQ6 to think tanks and HQ7 to HQ9 to
        // outreach centers.
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ1_Model_Blue, "HQ1_Model_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ2_Model_Blue, "HQ2_Model_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ3_Model_Blue, "HQ3_Model_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ4_Model_Blue, "ThinkTank1_Model_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ5_Model_Blue, "ThinkTank2_Model_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ6_Model_Blue, "ThinkTank3_Model_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ7_Model_Blue, "OutreachCenter1_Model_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ8_Model_Blue, "OutreachCenter2_Model_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ9_Model_Blue, "OutreachCenter3_Model_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ1_Model_Red, "HQ1_Model_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ2_Model_Red, "HQ2_Model_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ3_Model_Red, "HQ3_Model_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ4_Model_Red, "ThinkTank1_Model_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ5_Model_Red, "ThinkTank2_Model_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ6_Model_Red, "ThinkTank3_Model_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ7_Model_Red, "OutreachCenter1_Model_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ8_Model_Red, "OutreachCenter2_Model_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQ9_Model_Red, "OutreachCenter3_Model_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQOperative_Icon_blue, "Operative_Bobblehead_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.HQOperative_Icon_red, "Operative_Bobblehead_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.CHEERLEADER_OP_Model_Blue, "Cheerleader_Bobblehead_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.FIXER_OP_Model_Blue, "Fixer_Bobblehead_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.INTIMIDATOR_OP_Model_Blue, "Intimidator_Bobblehead_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.SMEARMERCHANT_OP_Model_Blue, "SmearMerchant_Bobblehead_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.SPINDOCTOR_OP_Model_Blue, "SpinDoctor_Bobblehead_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.CHEERLEADER_OP_Model_Red, "Cheerleader_Bobblehead_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.FIXER_OP_Model_Red, "Fixer_Bobblehead_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.INTIMIDATOR_OP_Model_Red, "Intimidator_Bobblehead_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.SMEARMERCHANT_OP_Model_Red, "SmearMerchant_Bobblehead_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.SPINDOCTOR_OP_Model_Red, "SpinDoctor_Bobblehead_Red");
        // The grey entries are the types CreateOperativeOpportunityIcon produces.
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.CHEERLEADER_OP_Model_Grey, "Cheerleader_Bobblehead_Grey");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.FIXER_OP_Model_Grey, "Fixer_Bobblehead_Grey");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.INTIMIDATOR_OP_Model_Grey, "Intimidator_Bobblehead_Grey");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.SMEARMERCHANT_OP_Model_Grey, "SmearMerchant_Bobblehead_Grey");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.SPINDOCTOR_OP_Model_Grey, "SpinDoctor_Bobblehead_Grey");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.TownHall_Red, "TownHall_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.TownHall_Blue, "TownHall_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.Blue_Ad, "Ad_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.Red_Ad, "Ad_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.Campaign_Ad_Blue, "Campaign_Ad_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.Campaign_Ad_Red, "Campaign_Ad_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.Blue_Interview, "Interview_Blue");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.Red_Interview, "Interview_Red");
        g_IconTypeToPrefabMap.Add((int)ObjectTypeID.QuestionMark_Yellow, "QuestionMark_Yellow");
    }
}  //END CLASS
