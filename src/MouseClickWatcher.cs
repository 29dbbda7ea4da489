/*
 * Turns left (0) and right (1) mouse button presses and releases into UnityEvents, and fires
 * onUpdate every frame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MouseClickWatcher : MonoBehaviour
{
	public UnityEvent onMouseDownLeft;
	public UnityEvent onMouseUpLeft;

	public UnityEvent onMouseDownRight;
	public UnityEvent onMouseUpRight;

	public UnityEvent onUpdate;
	
	void Update(){
		// Because of the else-if, a press and a release in the same frame report only the press.
		if (Input.GetMouseButtonDown (0)) {
			onMouseDownLeft.Invoke ();
		} else if (Input.GetMouseButtonUp (0)) {
			onMouseUpLeft.Invoke();
		}
		
		if (Input.GetMouseButtonDown (1)) {
			onMouseDownRight.Invoke ();
		} else if (Input.GetMouseButtonUp (1)) {
			onMouseUpRight.Invoke();
		}

		onUpdate.Invoke ();

	}
}
