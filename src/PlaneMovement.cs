/*
 * Flies an object along an arc from worldPositionStartingPoint to worldPositionTarget, optionally
 * carrying a passenger. StartMovement resets progress and works out the direction, total distance
 * and peak height. Each Update then steps along the straight line, adds a lift from
 * planeMovementYCurve and pitches the nose. On arrival the object snaps to the target, hands the
 * passenger to its own parent, fires the move-complete listeners and destroys itself after 3
 * seconds.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

public class PlaneMovement : MonoBehaviour
{

	public AnimationCurve planeMovementYCurve;
	/// <summary>
	/// Peak lift is the distance times this ratio; 1000 units × 0.25 gives 250 where the curve
	/// reaches 1.
	/// </summary>
	public float distanceHeightRatio = .25f;
	public float speed = 1000;

	public float rotationStartingPitch = .2f;
	public float rotationEndingPitch = -.2f;

	public Vector3 worldPositionStartingPoint;
	public Vector3 worldPositionTarget;
	private Vector3 localPositionTarget;
	public bool isMoving;

	public Vector3 passengerOffsetAmount = Vector3.zero;
	public Vector3 passengerScaleAmount = Vector3.one;

	private Vector3 direction;
	private Vector3 normalizedDirection;
	private float yOffsetMax;
	private float totalDistance;
	private float currentDistance;
	private float previousHeightOffset;
	private GameObject passenger;
	private Quaternion initialPassengerWorldRotation;
	private UnityEvent onMoveComplete;

	void Awake () {
		this.isMoving = false;
		transform.position = this.worldPositionStartingPoint;
		onMoveComplete = new UnityEvent ();
	}

	[ContextMenu("Start Moving")]
	public void StartMovement(){
		this.isMoving = true;
		currentDistance = 0;
		previousHeightOffset = 0;

		this.transform.position = this.worldPositionStartingPoint;
		// Stores the target in parent space for the final snap, so the object needs a parent
		// transform.
		localPositionTarget = transform.parent.InverseTransformPoint (this.worldPositionTarget);
		this.direction = worldPositionTarget - worldPositionStartingPoint;
		this.normalizedDirection = Vector3.Normalize (this.direction);
		this.transform.forward = normalizedDirection;
		this.transform.up = Vector3.up;
		this.totalDistance = Vector3.Distance (worldPositionStartingPoint, worldPositionTarget);
		this.yOffsetMax = totalDistance * distanceHeightRatio;
	}

	void Update () {
		if (!isMoving) {
			return;
		}

		// Removes last frame's lift first, so MoveTowards and the distance measure act on the flat
		// line; without this the lifts would pile up.
		this.transform.position = transform.position - (Vector3.up*previousHeightOffset);
		this.transform.position = Vector3.MoveTowards (this.transform.position, worldPositionTarget, speed * Time.deltaTime);
		this.currentDistance = Vector3.Distance (transform.position, worldPositionTarget);
		// Progress runs from 0 to 1; with a total of 1000 and 400 left, the ratio is 1 - 0.4 =
		// 0.6.
		var movementRatio = 1f - (this.currentDistance / this.totalDistance);
		
		var lookAheadPoint = transform.position + this.normalizedDirection;
		// The nose pitches from up to down; at a ratio of 0.6 the offset is 0.2 + (-0.4 × 0.6) =
		// -0.04.
		lookAheadPoint.y += Mathf.Lerp (rotationStartingPitch, this.rotationEndingPitch, movementRatio);
		this.transform.LookAt (lookAheadPoint,Vector3.up);

		var heightOffset = this.planeMovementYCurve.Evaluate (movementRatio) * this.yOffsetMax;
		this.transform.position = transform.position + Vector3.up*heightOffset;
		previousHeightOffset = heightOffset;

		// Being within 0.5 units counts as arrival.
		if (this.currentDistance <= .5f) {
			this.transform.localPosition = localPositionTarget;
			this.isMoving = false;

			if (passenger != null) {
				// Ejecting reparents the passenger away first, so the Destroy below does not take
				// the passenger with the plane.
				EjectPassenger ();
			}

			if (onMoveComplete != null) {
				onMoveComplete.Invoke ();
			}

			Destroy (gameObject, 3f);
			// The object sits at y = -1000 for the 3 seconds before Destroy removes it.
			gameObject.transform.position = new Vector3 (gameObject.transform.position.x, -1000, gameObject.transform.position.z);
		}
	}

	/// <summary>
	/// Applies the offset and scale in the plane's space and saves the passenger's world rotation,
	/// so that EjectPassenger can undo each change.
	/// </summary>
	public void SetPassenger(GameObject passenger){
		this.passenger = passenger;
		this.passenger.transform.parent = this.transform;
		this.passenger.transform.localPosition += passengerOffsetAmount;
		this.passenger.transform.localScale = Vector3.Scale (this.passenger.transform.localScale , this.passengerScaleAmount);
		this.initialPassengerWorldRotation = this.passenger.transform.rotation;

		CPMGamePiece gamePieceObject = this.passenger.GetComponent<CPMGamePiece> ();
		if (gamePieceObject != null) {
			gamePieceObject.SetMoving ();
		}
	}

	public void EjectPassenger(){
		if (passenger == null) {
			return;
		}
		this.passenger.transform.localPosition -= passengerOffsetAmount;
		// Divides per axis to undo the scaling; a scale of 2 with an amount of 0.5 became 1 and
		// returns to 2.
		this.passenger.transform.localScale = new Vector3 (passenger.transform.localScale.x/passengerScaleAmount.x, passenger.transform.localScale.y/passengerScaleAmount.y, passenger.transform.localScale.z/passengerScaleAmount.z);

		this.passenger.transform.rotation = this.initialPassengerWorldRotation;
		this.passenger.transform.parent = this.transform.parent;

		CPMGamePiece gamePieceObject = this.passenger.GetComponent<CPMGamePiece> ();
		if (gamePieceObject != null) {
			gamePieceObject.ClearMoving ();
			var bobblehead = gamePieceObject.GetComponentInChildren<BobbleheadNeck> ();
			if (bobblehead != null) {
				bobblehead.GiveRandomBobble ();
			}
		}

	}

	/// <summary>
	/// Replaces the event, which drops every listener added so far.
	/// </summary>
	public void ClearMoveCompleteCallback(){
		this.onMoveComplete = new UnityEvent ();
	}

	public void AddMoveCompleteCallback(UnityAction action){
		if (action == null) {
			return;
		}
		if (onMoveComplete == null) {
			onMoveComplete = new UnityEvent ();
		}
		onMoveComplete.AddListener (action);
	}

	void OnDrawGizmos(){
		Gizmos.color = Color.green;
		Gizmos.DrawRay (transform.position, normalizedDirection * 20);
		Gizmos.color = Color.red;
		Gizmos.DrawRay (transform.position, transform.up * 20);
		Gizmos.color = Color.blue;
		Gizmos.DrawRay (transform.position, transform.forward * 20);
	}

}
