using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Scene-wide state map. Builds the per-state components at startup and routes state selection and
/// travel requests.
/// </summary>
public class CMap : MonoBehaviour
{
	public List<CState>	m_stateList;
	CState				m_selectedCState;
    public static CMap g_CMap;
    public GameObject bgPlane;

    public bool updateStateColor = true;

    #region setup
    [ContextMenu("Set Up In Editor")]
    public void Awake()
    {
        // Only the first instance registers and builds the map; any later Awake, the context menu
        // included, returns straight away.
        if (g_CMap != null )
            return;

        g_CMap = this;

        // Automatically works out all of the neccessary objects per-state.
        SetUpMapStructure();
        // Colouring needs the CState components that SetUpMapStructure has just added.
        foreach (CState state in m_stateList)
        {
            state.ColorStateBasedOnMajorityParty();
        }
    }

    public void SetMapLongName(string name)
    {
        DataManager.GetMapInfo().m_strName = name;
    }

	public string GetMapLongName()
	{
		return DataManager.GetMapInfo().m_strName;
	}

    public void SetMapName(string name)
    {
        SetMapLongName(name);
    }
    public string GetMapName()
	{
		return GetMapLongName();
	}

    /// <summary>
    /// This writes the same name field as the long name, so the short and long names cannot differ
    /// here.
    /// </summary>
    public void SetMapShortName(string name)
    {
        DataManager.GetMapInfo().m_strName = name;
    }

    public string GetMapShortName()
	{
		return DataManager.GetMapInfo().m_strName;
	}

    // Add an issue
    public void AddIssue(CIssue pIssue)
    {
        DataManager.GetMapInfo().AddIssue(pIssue);
    }

    // Get an issue by index
    public CIssue GetIssue(int issueIndex)
    {
        return DataManager.GetMapInfo().GetIssue(issueIndex);
    }

    /// <summary>
    /// Traits are searched before issues, so a trait wins when the same tag appears in both lists.
    /// </summary>
    public CIssue GetIssue(string tag) {
        CIssue issue = null;
        int idx = this.FindTraitByTag(tag);
        if ( -1 != idx)
        {
            issue = this.GetTrait(idx);             
        }
        if (issue == null)
        {
            idx = this.FindIssueByTag(tag);
            issue = this.GetIssue(idx);
        }
        return issue;
    }

    // Find an issue by tag
    public int FindIssueByTag(string tag)
    {
        return DataManager.GetMapInfo().FindIssueByTag(tag);
    }

    // Clear the list of issues
    public void ClearIssues()
    {
        DataManager.GetMapInfo().ClearIssues();
    }

    // Get the number of issues in the data
    public int GetNumIssues()
    {
        return DataManager.GetMapInfo().GetNumIssues();
    }

    // Get all issues. This exists so we can reset the issue list in DataManageClient on a new map load
    public CIssueList GetAllIssues() {
        CIssueList retVal = new CIssueList();
        int numIssues = GetNumIssues();
        for (int i = 0; i < numIssues; i++) {
            CIssue issue = GetIssue(i);
            retVal.AddIssue(issue);
        }

        return retVal;
    }




    // Add an trait
    public void AddTrait(CIssue pTrait)
    {
        DataManager.GetMapInfo().AddTrait(pTrait);
    }

    // Get an trait by index
    public CIssue GetTrait(int traitIndex)
    {
        return DataManager.GetMapInfo().GetTrait(traitIndex);
    }

    // Get a trait by tag
    public CIssue GetTrait(string tag)
    {
        return DataManager.GetMapInfo().GetTrait(tag);
    }

    // Find an trait by tag
    public int FindTraitByTag(string tag)
    {
        return DataManager.GetMapInfo().FindTraitByTag(tag);
    }

    // Clear the list of traits
    public void ClearTraits()
    {
        DataManager.GetMapInfo().ClearTraits();
    }

    // Get the number of traits in the data
    public int GetNumTraits()
    {
        return DataManager.GetMapInfo().GetNumTraits();
    }





    public List<CRandomEvent> GetRandomEvents()
    {
        return DataManager.GetMapInfo().GetRandomEvents();
    }

    // Add a random event
    public void AddRandomEvent(CRandomEvent pEvent)
    {
        DataManager.GetMapInfo().AddRandomEvent(pEvent);
    }

    // Get a random event by index
    public CRandomEvent GetRandomEvent(int eventIndex)
    {
        return DataManager.GetMapInfo().GetRandomEvent(eventIndex);
    }

    // Get a random event by tag
    public CRandomEvent GetRandomEvent(string tag)
    {
        return DataManager.GetMapInfo().GetRandomEvent(tag);
    }

    // Get the number of random events in the data
    public int GetNumRandomEvents()
    {
        return DataManager.GetMapInfo().GetNumRandomEvents();
    }


    public CState GetState(int stateIndex)
    {
        return m_stateList[stateIndex];
    }

    public int GetNumStates()
    {
        return m_stateList.Count;
    }

    public List<CState> GetStatesList()
    {
        return m_stateList;
    }
    public int FindStateByUID(int stateUID)
    {
        // Returns -1 when no state has that ID.
        return m_stateList.FindIndex((value) => { return value.m_stateID == stateUID; });
    }

    public CStateInfo GetStateInfo(int stateID)
    {
        return DataManager.GetMapInfo().GetStateInfo(stateID);
    }

    public CState GetSelectedState()
    {
        return m_selectedCState;
    }

    /// <summary>
    /// Clears the old selection first so only one state is ever marked selected.
    /// </summary>
    public void SelectState(CState selected)
    {
        DeselectState();
        m_selectedCState = selected;
        // CAREFUL: This function must be called AFTER the variable is set
        // otherwise the selection panel will not get the proper data.
        m_selectedCState.SelectState();
    }


    /// <summary>
    /// Moves the active piece to a random point in the clicked state. Only own-party candidates,
    /// operatives and activists can move, and never a running mate. Activists travel for free; the
    /// others cost 1 stamina and 25 money. The world must accept the move before a request is made.
    /// </summary>
    public void AttemptTravelToState(CState stateClicked)
    {
        //move candidate or operative 
        if (Game.g_game.isSimulationMode)
            return;
        CPlayerInfo player = World.g_World.GetCurrentPlayer();
        
        CPMGamePiece piece = CPMGamePieceManager.g_GameObjectManager.GetPieceByUID(player.GetCandidatePieceUID());

        piece = CPMGamePieceManager.g_GameObjectManager.GetActivePiece();

        if (piece == null)
            return;
        if ((int)piece.GetParty() == player.GetPoliticalParty() )
            if ( piece.IsCandidate() || piece.IsOperative() || piece.IsActivist())
                if ( !piece.IsRunningMate() )
                { 
                    GAMEMSG_ICONMOVEDATA data = new GAMEMSG_ICONMOVEDATA();
                    data.strUID = piece.m_uid;
                    data.lStateID = stateClicked.m_stateID ;
                    data.vDestPos = stateClicked.GetRandomPointInState();

                    if ( !piece.IsActivist() ) {
                        data.lStaminaCost = 1;
                        data.lMonetaryCost = 25 * 1;
                        } else {
                        data.lStaminaCost = 0;
                        data.lMonetaryCost = 0;
                        
                        }
                    if (World.g_World.ValidateMove(data))
                        Game.g_game.RequestMove(data);
                }
    }

    public void DeselectState()
    {
        if (m_selectedCState)
        {
            m_selectedCState.DeselectState();
            m_selectedCState = null;
        }
    }

    #endregion submenu messages

    // For making a map from existing components by hand,
    // call this and it will generate all the needed scripts.
    [ContextMenu("Set Up Object Structure")]
    public void SetUpMapStructure()
    {
        // Add the click-state deselection
        var bgInteractable = bgPlane.GetComponent<Interactable> ();
        // Creates the event only when it is unset, so listeners that already exist are kept for
        // the AddListener below.
        if (bgInteractable.OnCursorClick == null) {
            bgInteractable.OnCursorClick = new UnityEvent ();
        }

        bgInteractable.OnCursorClick.AddListener (SelectedObjectPanel.DeselectGamePiece);

        m_stateList = new List<CState>();

        // The state index i becomes m_stateID, so the order here must match the state info order,
        // which is sorted by uid at load.
        List<CStateInfo> statesInfo = DataManager.GetMapInfo ().m_stateInfo;

        for (int i = 0; i < statesInfo.Count; i++)
        {
            // Scene objects are found by the name pattern USAMap/<ShortName>_Outline, _Base,
            // _Outline_Large, _Base_Large and _Pointer. The outline and base must exist for every
            // state.
            GameObject outline = GameObject.Find( "USAMap/" + statesInfo[i].m_strShortName + "_Outline" );
            GameObject mesh = GameObject.Find( "USAMap/" + statesInfo[i].m_strShortName + "_Base" );

            GameObject outlineExtension = GameObject.Find( "USAMap/" + statesInfo[i].m_strShortName + "_Outline_Large" );
            GameObject meshExtension = GameObject.Find( "USAMap/" + statesInfo[i].m_strShortName + "_Base_Large" );

            GameObject arrowMesh = GameObject.Find( "USAMap/" + statesInfo[i].m_strShortName + "_Pointer" );

            // CState serves as our parent
            GameObject parentState = mesh;
            // The base mesh carries the CState, so clicks and animation act on it as the parent.
            CState stateComponent = parentState.AddComponent<CState>();
            m_stateList.Add(stateComponent);

            // Add the outline to the mesh obj so it gets selected with the parent
            outline.transform.parent = mesh.transform;

            // Connect our required components states

            stateComponent.m_pMesh = mesh.GetComponent<MeshRenderer>();
            stateComponent.m_pOutline = outline.GetComponent<MeshRenderer>();
            stateComponent.m_colorBorder = new Color( 0.9f, 0.9f, 0.9f, 1f );

            // Again if statment for large states
            if( outlineExtension != null )
            {
                stateComponent.m_pMeshExtension = meshExtension.GetComponent<MeshRenderer>();
                stateComponent.m_pOutlineExtension = outlineExtension.GetComponent<MeshRenderer>();
                stateComponent.m_pPointer = arrowMesh.GetComponent<MeshRenderer>();


                // Add the outline to the mesh obj so it gets selected with the parent

                outlineExtension.transform.parent = meshExtension.transform;
                arrowMesh.transform.parent = meshExtension.transform;

                stateComponent.m_bExtension = true;
            }

            stateComponent.m_stateID = i;

            // Add the rigidbodies
            Rigidbody parentRigidbody = parentState.AddComponent<Rigidbody>();
            parentRigidbody.useGravity = false;
            parentRigidbody.isKinematic = true;

            if (meshExtension != null) {
                Rigidbody rigidbodyExtension = meshExtension.AddComponent<Rigidbody>();
                rigidbodyExtension.useGravity = false;
                rigidbodyExtension.isKinematic = true;
            }
            // Add the animation to the state that it is controlled by

            AnimatedObject parentAnimationScript = parentState.AddComponent<AnimatedObject>();
            parentAnimationScript.animationDuration = 0.15f;
            parentAnimationScript.shouldAnimatePosition = AnimatedObject.ShouldAnimateType.AnimateBoth;
            // Hovering lifts the state 10 units, eased by the bounce curve.
            parentAnimationScript.positionOffset = Vector3.up * 10f;
            parentAnimationScript.movementCurve = Constants.BOUNCE_CURVE;

            // Add the animation to the glow
            AnimatedObject outlineGlow = outline.AddComponent<AnimatedObject>();
            outlineGlow.animationDuration = 0.1f;
            outlineGlow.shouldAnimateEmission = AnimatedObject.ShouldAnimateType.AnimateBoth;
            outlineGlow.emissionColor = new Vector4( 0.9f, 0.5f, 0f, 1f ) * 1.5f;
            outlineGlow.emissionColorProperty = "_EmissionColor";

            AnimatedObject outlineExtensionGlow = null;

            // Same check as before
            if( outlineExtension != null )
            {
                outlineExtensionGlow = outlineExtension.AddComponent<AnimatedObject> ();
                outlineExtensionGlow.animationDuration = 0.1f;
                outlineExtensionGlow.shouldAnimateEmission = AnimatedObject.ShouldAnimateType.AnimateBoth;
                outlineExtensionGlow.emissionColor = new Vector4 (0.9f, 0.5f, 0f, 1f) * 1.5f;
                outlineExtensionGlow.emissionColorProperty = "_EmissionColor";

                AnimatedObject extensionAnimationScript = meshExtension.AddComponent<AnimatedObject> ();
                extensionAnimationScript.animationDuration = 0.15f;
                extensionAnimationScript.shouldAnimatePosition = AnimatedObject.ShouldAnimateType.AnimateBoth;
                extensionAnimationScript.positionOffset = Vector3.up * 10f;
                extensionAnimationScript.movementCurve = Constants.BOUNCE_CURVE;
            }

            // Add the functionality for the outlining and popping out of the states

            Interactable parentClickScript = parentState.AddComponent<Interactable>();
            parentClickScript.OnCursorOver = new UnityEvent();
            parentClickScript.OnCursorClick = new UnityEvent();

            // Hovering turns on the glow and the state rollover, and leaving undoes both. The
            // inset glow is added below so both parts light together.
            parentClickScript.OnCursorOver.AddListener( outlineGlow.Enable );
			parentClickScript.OnCursorOver.AddListener (() => {
				stateComponent.RollOverState ();
			});

            parentClickScript.OnCursorExit = new UnityEvent();
            parentClickScript.OnCursorExit.AddListener( outlineGlow.Disable );
			parentClickScript.OnCursorExit.AddListener (() => {
				stateComponent.RolloffState ();
			});

            parentClickScript.OnCursorClick.AddListener(() => World.g_World.OnClickState(stateComponent) );
            if( outlineExtensionGlow != null )
            {
                parentClickScript.OnCursorOver.AddListener( outlineExtensionGlow.Enable );
                parentClickScript.OnCursorExit.AddListener( outlineExtensionGlow.Disable );
            }

			// Doubleclick behaviour (displays the state details pop up )
			parentClickScript.OnCursorDoubleClick = new UnityEvent ();
			parentClickScript.OnCursorDoubleClick.AddListener (() => {
				MainGameWnd.g_selectedState = stateComponent;
				PopupManager.UnhidePopup_StateDetailsPopup ();
			});

            // Right click attempts to travel to the state.

            parentClickScript.OnCursorRightClick = new UnityEvent ();
            parentClickScript.OnCursorRightClick.AddListener (() => {
                AttemptTravelToState (stateComponent);
            });

            // The outline is a child of the mesh and passes its cursor events up to it, so the
            // glowing border responds like the state itself.
            outline.AddComponent<Interactable>().bAttachToParent = true;



            // The inset gets the same hover, click, double-click and right-click handlers, all
            // acting on the same CState and glow.
            if (meshExtension != null)
            {
                parentClickScript = meshExtension.AddComponent<Interactable>();
                parentClickScript.OnCursorOver = new UnityEvent();
                parentClickScript.OnCursorOver.AddListener( outlineGlow.Enable );
				parentClickScript.OnCursorOver.AddListener (() => {
					stateComponent.RollOverState ();
				});

                parentClickScript.OnCursorExit = new UnityEvent();
                parentClickScript.OnCursorExit.AddListener( outlineGlow.Disable );
				parentClickScript.OnCursorExit.AddListener (() => {
					stateComponent.RolloffState ();
				});
                parentClickScript.OnCursorClick = new UnityEvent();
                if( outlineExtensionGlow != null )
                {
                    parentClickScript.OnCursorOver.AddListener( outlineExtensionGlow.Enable );
                    parentClickScript.OnCursorExit.AddListener( outlineExtensionGlow.Disable );
                }
				// Doubleclick behaviour (displays the state details pop up )
				parentClickScript.OnCursorDoubleClick = new UnityEvent ();
				parentClickScript.OnCursorDoubleClick.AddListener (() => {
					MainGameWnd.g_selectedState = stateComponent;
					PopupManager.UnhidePopup_StateDetailsPopup ();
				});


                parentClickScript.OnCursorRightClick = new UnityEvent ();
                parentClickScript.OnCursorRightClick.AddListener (() => {
                    AttemptTravelToState (stateComponent);
                });

                parentClickScript.OnCursorClick.AddListener(() => World.g_World.OnClickState(stateComponent) );

                outlineExtension.AddComponent<Interactable>().bAttachToParent = true;
            }
        }
    }


}
