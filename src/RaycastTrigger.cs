using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Camera raycaster component to trigger callbacks on Interactable objects under the mouse cursor.
/// </summary>
public class RaycastTrigger : MonoBehaviour {
	/// <summary>
	/// The amount of time in seconds to wait for the second click of a double click.
	/// </summary>
	public float fDoubleClickTolerance = 0.5f;

	/// <summary>
	/// Camera of view - will ignore any ray not hitting in view
	/// </summary>
	public Camera mainCamera;

	/// <summary>
	/// The object that the cursor (aka gaze ray) is currently overlapping. Can be null.
	/// </summary>
	public GameObject overObject;

	/// <summary>
	/// The interactable that the cursor (aka gaze ray) is currently overlapping. Can be or not
	/// be the Interactable attached to the overObject.
	/// </summary>
	public Interactable overObjectInteractable;

	/// <summary>
	/// Is a left mouse button currently down on the overObject. (holding)
	/// </summary>
	public bool lMouseDownOnObject;

	/// <summary>
	/// Is a right mouse button currently down on the overObject (holding).
	/// </summary>
	public bool rMouseDownOnObject;

	/// <summary>
	/// Infinity means there was no recent click, so the double-click window test fails.
	/// </summary>
	private float fTimeSinceLastClick = float.PositiveInfinity;
	
	// a list to keep track of interactables that were clicked on in the past when they are on "cycle clicks",
	// so that we can rotate which one gets clicked on.
	private List<int> previouslyClickedInteractables = new List<int>();
	
	/// <summary>
	/// Initialize at the start of the script.
	/// </summary>
	void Awake() {
		// Falls back to the camera tagged MainCamera when none is assigned.
		if (mainCamera == null) {
			this.mainCamera = Camera.main;
		}
	}

	/// <summary>
	/// Casts a ray and sets overObject and overObjectInteractable to whatever it hits.
	/// </summary>
	/// <remarks>
	/// Will set overObject and overObjectInteractable to null if EventSystem.current
	/// .IsPointerOverGameObject
	/// (returns true).
	/// </remarks>
	public void FindObjectUnderCursor() {
        // if the pointer is hovering over UI, don't hover over anything in the game
        if (EventSystem.current.IsPointerOverGameObject()) {
			this.overObject = null;
			this.overObjectInteractable = null;
			return;
		}
        	
		// if we don't already have an interactable with a callback, or we do but the interactable
        // we found has different callbacks we want to use, find them
		Interactable hitInteractable = FindNextInteractableInCycle(CursorCallbackType.Any);
		// When nothing is hit, overObject is cleared. Otherwise it is replaced only by a
		// different object.
		if (hitInteractable == null) {
			this.overObject = null;
			this.overObjectInteractable = null;
		} else if (hitInteractable.gameObject != this.overObject) {
			this.overObject = hitInteractable.gameObject;
			this.overObjectInteractable = hitInteractable;
		}
	}

	/// <summary>
	/// Casts a ray to find the Interactable with a callback of type CursorCallbackType type. Only the closest
	/// interactable to the camera will be returned.
	/// </summary>
	/// <remarks>
	/// Will return null if EventSystem.current.IsPointerOverGameObject (returns true).
	/// Will return null if no Interactable is found with a callback of a type
	/// CursorCallbackType type.
	/// </remarks>
	/// <returns>
	/// Returns an Interactable with a callback of type type if one was found, otherwise null.
	/// </returns>
	public Interactable FindInteractableUnderCursorWithCallback(CursorCallbackType type) {
        // if the pointer is hovering over UI, don't hover over anything in the game
        if (EventSystem.current.IsPointerOverGameObject()) {
			this.overObject = null;
			this.overObjectInteractable = null;
			return null;
		}

		// cast a ray, collecting ALL collisions
		var allHits = new List<RaycastHit>(Physics.RaycastAll(mainCamera.ScreenPointToRay(Input.mousePosition), float.PositiveInfinity));
		
		// sort the collsions by distance to the cursor, so the first one is
		// the closest one
		allHits.Sort( delegate(RaycastHit a, RaycastHit b) {
			return a.distance.CompareTo(b.distance);
		});
		
		// check all the collisions, starting with the closest, to see if they contain an interactable that can be clicked on.
		// when we find one, (the first one, the closest one) we return it
		foreach(var hit in allHits) {
			Interactable newInteractable = hit.collider.GetComponent<Interactable>();
			if(newInteractable != null) {
				if(newInteractable.HasCallback(type)) {
					return newInteractable;
				}
			}
		}
		
		// we didn't find one
		return null;
	}


    /// <summary>
    /// Casts a ray to find all Interactables under the cursor with a callback of type CursorCallbackType type.
    /// </summary>
    /// <remarks>
    /// Will return null if EventSystem.current.IsPointerOverGameObject (returns true).
    /// </remarks>
    /// <returns>
    /// Returns a list of Interactables with a callback of type type if there are any or the list is empty
    /// </returns>
    public List<Interactable> FindInteractablesUnderCursorWithCallback(CursorCallbackType type)
    {
        // if the pointer is hovering over UI, don't hover over anything in the game
        if (EventSystem.current.IsPointerOverGameObject())
        {
            this.overObject = null;
            this.overObjectInteractable = null;
            return null;
        }

        // cast a ray, collecting ALL collisions
        var allHits = new List<RaycastHit>(Physics.RaycastAll(mainCamera.ScreenPointToRay(Input.mousePosition), float.PositiveInfinity));

        // sort the collsions by distance to the cursor, so the first one is
        // the closest one
        allHits.Sort(delegate (RaycastHit a, RaycastHit b) {
            return a.distance.CompareTo(b.distance);
        });

        List<Interactable> moused = new List<Interactable>();

        // check all the collisions, starting with the closest, and collect every interactable that can be clicked on
        foreach (var hit in allHits)
        {
            Interactable newInteractable = hit.collider.GetComponent<Interactable>();
            if (newInteractable != null)
            {
                // Any accepts every interactable, whatever callbacks it has.
                if (type == CursorCallbackType.Any || newInteractable.HasCallback(type))
                {
                    moused.Add(newInteractable);
                }
            }
        }

        return moused;
    }

    /// <summary>
    /// Triggers the callback on an interactable of a certain callback type.
    /// </summary>
    /// <remarks>
    /// Will do nothing if interactableToTrigger is null.
    /// Will do nothing if the interactable does not have a callback of that type.
    /// </remarks>
    /// <param name="interactableToTrigger">Interactable the find the callback for.</param>
    /// <param name="type">The type of CursorCallback to trigger</param>
    /// <param name="searchBelowCursor">
    /// Should we cast a ray to find an Interactable under our cursor to trigger instead.
    /// </param>
    public void TriggerCallback(Interactable interactableToTrigger, CursorCallbackType type, bool searchBelowCursor=false) {
		if (interactableToTrigger == null) {
			return;
		}
		
		// The search under the cursor happens only when the given interactable lacks this callback
		// type.
		if (searchBelowCursor && !interactableToTrigger.HasCallback(type)) {
			interactableToTrigger = FindInteractableUnderCursorWithCallback(type);
			if (interactableToTrigger == null) {
				return;
			}
		}
		
		interactableToTrigger.TriggerCallback(type);
	}

    /// <summary>
    /// Watch for user input and trigger callbacks on Interactables as appropriate. Find objects
    /// under the mouse as it moves in this function. Look for Mouse Down clicking and dragging
    /// end up as the same thing.
    /// </summary>
    public void Update() {
		// remember last frame's raycast info so we can see if things have changed
		var lastObject = this.overObject; // save for later
		var lastObjectInteractable = this.overObjectInteractable; // save for later
		
		// find out what the user is mousing over this frame
		this.FindObjectUnderCursor();
		
		// The timer advances only inside the window, so it stops growing once it reaches the
		// tolerance.
		if (this.fTimeSinceLastClick < this.fDoubleClickTolerance) {
			this.fTimeSinceLastClick += Time.deltaTime;
		}		
		
		// A change of object resets the click state and fires MouseExit before MouseEnter.
		if (lastObject != this.overObject) {
			this.fTimeSinceLastClick = float.PositiveInfinity;
			this.lMouseDownOnObject = false;
			this.rMouseDownOnObject = false;
			if (lastObjectInteractable != null) {
				TriggerCallback(lastObjectInteractable, CursorCallbackType.MouseExit);	
			}
			if (this.overObjectInteractable != null) {
				TriggerCallback(this.overObjectInteractable, CursorCallbackType.MouseEnter);
			}
		}
		
		// Button presses while over nothing are not recorded, so a release over an object after
		// pressing elsewhere is no click.
		if (this.overObjectInteractable == null) {
			// User is not mousing over anything so we are done.
			return;
		}
		
		if (Input.GetMouseButtonDown(0)) {
			this.lMouseDownOnObject = true;
			
			TriggerCallback(this.overObjectInteractable, CursorCallbackType.MouseDown);
		}
		
		if (Input.GetMouseButtonDown(1)) {
			this.rMouseDownOnObject = true;
		}
		
		// A release counts only if the press began on this same object. The flag is cleared
		// whenever the object changes.
		if (Input.GetMouseButtonUp(0) && this.lMouseDownOnObject) {
            this.lMouseDownOnObject = false;
            bool doubleClicked = false;
			if (this.fTimeSinceLastClick < this.fDoubleClickTolerance) {
				if (this.overObjectInteractable.HasCallback(CursorCallbackType.MouseDoubleClick)) {
                    // registered a double click here
                    doubleClicked = true;
					TriggerCallback(this.overObjectInteractable, CursorCallbackType.MouseDoubleClick);
				}
				// Pinned at the tolerance, so a third quick click does not pair with the second.
				this.fTimeSinceLastClick = this.fDoubleClickTolerance; // so we don't get rapid double click triggers
			}
            if (!doubleClicked) {
                var curInteractable = this.overObjectInteractable;
                if (curInteractable != null)
                {
                    // if we clicked on the interactable to allow cycling, save the object that got interacted with
                    // so that we can cycle which interactable we are going to click on next time
                    if (curInteractable.bCycleClicks)
                    {
                        // Instance IDs are recorded in click order and drive the rotation in
                        // FindNextInteractableInCycle.
                        previouslyClickedInteractables.Add(curInteractable.gameObject.GetInstanceID());
                    }
                }
                TriggerCallback(curInteractable, CursorCallbackType.MouseClick);
				// Starts the double-click window from this click.
				this.fTimeSinceLastClick = 0f;
			}
		}
		
		if (Input.GetMouseButtonUp(1) && this.rMouseDownOnObject) {
			this.rMouseDownOnObject = false;
			// If the current object has no right-click callback, the nearest one under the cursor
			// that has one is used.
			TriggerCallback(this.overObjectInteractable, CursorCallbackType.MouseRightClick, true);
		}
	}

    /// <summary>
    /// The hits come nearest first. If the nearest does not cycle, it wins and the history resets.
    /// If the history disagrees with hit i, hit i wins and the history resets. If the history
    /// covers the first i hits, hit i is next. Example: with cycling A, B, C, successive clicks
    /// give A, B, C, and then A again once the history holds all three.
    /// </summary>
    public Interactable FindNextInteractableInCycle(CursorCallbackType type) {

        List<Interactable> hitInteractables = FindInteractablesUnderCursorWithCallback(type);
        Interactable currentClick = null;
        for (int i = 0; i < hitInteractables.Count; i++) {
            // we currently have nothing under the cursor, but we found something to click on this frame
            if (i == 0 && !hitInteractables[i].bCycleClicks) {
                currentClick = hitInteractables[i];
                // if we find a new interactable clicking to click on other than the cycle setup, reset the cycle setup
                previouslyClickedInteractables = new List<int>();
                break;
            }
            // someting under the cursor changed, which is another interactable we should attach, that is different
            // from the one the previous interactable pointed to that did not have cycle clicking set up.
            else if (i < previouslyClickedInteractables.Count && previouslyClickedInteractables[i] != hitInteractables[i].gameObject.GetInstanceID()) {
                currentClick = hitInteractables[i];
                // if we find a new interactable clicking to click on other than the cycle setup, reset the cycle setup
                previouslyClickedInteractables = new List<int>();
                break;
            }
            // we got about as far in the cycle of options on each click as we can
            // i.e. all the options that might be clickable have been clicked so far, so take another pass
            else if (i == previouslyClickedInteractables.Count && hitInteractables[i].bCycleClicks)
            {
                currentClick = hitInteractables[i];
                break;
            }
        }
        // When the whole history matched or nothing fit, the nearest hit is used and the cycle
        // starts over.
        if (currentClick == null && hitInteractables.Count > 0) {
            currentClick = hitInteractables[0];
            previouslyClickedInteractables = new List<int>();
        }

        return currentClick;
    }
}
