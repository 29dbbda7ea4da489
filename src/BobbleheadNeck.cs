/*
 * Drives a bobblehead's neck on top of LookAtCamera. Each frame the base look-at runs first and
 * the local angles are then folded back inside m_lookLimits. Unless the m_isSad flag is set,
 * mouse-following and a decaying bobble swing are layered on; the sad state instead replaces the
 * local rotation with a slow sway. SetBobbleVelocity and GiveRandomBobble start or add to a
 * bobble, which UpdateBobble plays out swing by swing until it is small enough to stop.
 */
using UnityEngine;

public class BobbleheadNeck : LookAtCamera
{
	/// <summary>
	/// Values are in degrees: x limits the local x angle and y limits the local y angle.
	/// </summary>
	public Vector2 m_lookLimits;
	/// <summary>
	/// Factor applied to both swing size and swing speed after each swing.
	/// </summary>
	[Range(0f, 1f)]
	public float m_bobbleDampingPower = 0.9f;
	public float m_bobbleVelocity = 0f;
	/// <summary>
	/// A swing whose direction length is at or below this value ends the bobble.
	/// </summary>
	public float m_bobbleSnapMagnitude = 3f;
	public Vector2 m_bobbleDirection = Vector2.zero;

	private float m_dampingSpeed;
	public float m_bobbleTime;
	private float m_lastBobbleTime;
	private float m_lastMagnitude = 0f;
	private float m_sadTime = 0f;
	private int m_sadSwayDir = 1;
	public bool m_followMouse = false;
	Vector3 m_mouseLook; 

	// Use this for initialization
	new void Start () {
		base.Start();
		// The random start between −1 and 1 means sad heads begin at different points of the sway.
		m_sadTime = Random.Range(-1f, 1f);
	}
	
	// Update is called once per frame
	new void Update () {
		base.Update();
		// Euler angles come back in 0–360, so values of 180 and above are shifted into −180..180
		// before they are compared with the limits.
		Vector3 ltransform = transform.localEulerAngles;
		float x = ltransform.x < 180f ? ltransform.x : ltransform.x - 360f;
		float y = ltransform.y < 180f ? ltransform.y : ltransform.y - 360f;
		// Past the limit, the angle folds back toward zero and reaches 0 at 180. With limit 30 and
		// x 105, t = 75/150 = 0.5, so x becomes 15.
		if (Mathf.Abs(x) > m_lookLimits.x)
		{
			x = Mathf.Lerp(m_lookLimits.x * Mathf.Sign(x), 0f, (Mathf.Abs(x) - m_lookLimits.x) / (180f - m_lookLimits.x));
		}
		if (Mathf.Abs(y) > m_lookLimits.y)
		{
			 y = Mathf.Lerp(m_lookLimits.y * Mathf.Sign(y), 0f, (Mathf.Abs(y) - m_lookLimits.y) / (180f - m_lookLimits.y));
		}
		transform.localEulerAngles = new Vector3(x, y, transform.localEulerAngles.z);

		// Sad mode skips mouse tracking and bobbling because UpdateEmotion sets the local rotation
		// outright.
		if(!m_isSad)
		{
			UpdateMouseTracking();
			UpdateBobble();
		}
		UpdateEmotion();
	}

	void UpdateMouseTracking()
	{
		if(m_followMouse)
		{
			// Uses the look-at target's camera if it has one, otherwise Camera.main.
			Camera cam = GetTarget().GetComponent<Camera>();
			if(cam == null)
			{
				cam = Camera.main;
			}
			Vector3 worldPos = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -cam.transform.position.z));
			// Aims at a point 10 units from the neck, on the side away from the mouse's world
			// point, then blends it halfway with the base look-at point.
			m_mouseLook = transform.position + (transform.position - worldPos).normalized * 10f;
			Vector3 look = Vector3.Lerp(m_lookAt, m_mouseLook, 0.5f);
			transform.LookAt(look);
		}
	}

	void UpdateBobble()
	{
		// m_bobbleTime runs from 0 to 1 over one swing, at m_bobbleVelocity swings per second,
		// easing the tilt from the last magnitude to the current one. The tilt is added on top of
		// the rotation already set this frame.
		if(m_bobbleVelocity > 0f)
		{
			m_bobbleTime += Time.deltaTime * m_bobbleVelocity;
			float currentMagnitude = Mathf.SmoothStep(m_lastMagnitude, m_bobbleDirection.magnitude, m_bobbleTime);
			Vector3 actualDirection = m_bobbleDirection.normalized;
			Quaternion rotation = transform.rotation;
			rotation *= Quaternion.AngleAxis(actualDirection.x * currentMagnitude, Vector3.forward);
			rotation *= Quaternion.AngleAxis(actualDirection.y * currentMagnitude, Vector3.left);
			transform.rotation = rotation;

			if(m_bobbleTime >= 1f)
			{
				// Each swing reverses direction and multiplies size and speed by the damping.
				// Starting from 12 with damping 0.9, the sizes go 10.8, 9.72 and so on, and the
				// 15th swing, about 2.75, is the last.
				if(m_bobbleDirection.magnitude > m_bobbleSnapMagnitude)
				{
					m_lastMagnitude = -m_bobbleDirection.magnitude;
					m_bobbleTime = 0f;
					m_bobbleDirection *= -m_bobbleDampingPower;
					m_bobbleVelocity *= m_bobbleDampingPower;
				}else{
					m_bobbleVelocity = 0f;
				}
			}
		}
	}

	void UpdateEmotion()
	{
		if(m_isSad)
		{
			// m_sadTime sweeps between −1 and 1 at 0.4 per second, taking 5 seconds per side. It
			// is clamped to the end it reached before the sway direction flips.
			m_sadTime += Time.deltaTime * 0.4f * m_sadSwayDir;
    		if(Mathf.Abs(m_sadTime) >= 1f)
    		{
    		    m_sadTime = m_sadSwayDir;
    		    m_sadSwayDir *= -1;
				
				
    		}

			// Both ends are 30, so the tilt is a constant 30 degrees about Vector3.left. The y and
			// z rotations both move from 8 to −8 as m_sadTime goes from −1 to 1.
			float headTilt = Mathf.SmoothStep(30, 30, Mathf.Abs(m_sadTime));
			float yRot = Mathf.SmoothStep(-8f, 8f, 1 - ((m_sadTime + 1) / 2));
			float zRot = Mathf.SmoothStep(8f, -8f, ((m_sadTime + 1) / 2));
			Quaternion rotation = Quaternion.identity;
			rotation *= Quaternion.AngleAxis(zRot, Vector3.down);
			rotation *= Quaternion.AngleAxis(yRot, Vector3.forward);
			rotation *= Quaternion.AngleAxis(headTilt, Vector3.left);
			transform.localRotation = rotation;
		}
	}

	/// <summary>
	/// Adds the impulse to any swing in progress and caps its length at 12, so (10, 0) plus (8, 0)
	/// gives (12, 0). Speed is raised to at least 3, and the swing restarts from zero magnitude.
	/// </summary>
	public void SetBobbleVelocity(Vector2 direction)
	{
		m_bobbleDirection = direction + m_bobbleDirection;
		if(m_bobbleDirection.magnitude > 12f)
		{
			m_bobbleDirection = m_bobbleDirection.normalized * 12f;
		}

		m_bobbleVelocity = Mathf.Max(m_bobbleVelocity, 3f);
		m_bobbleTime = 0f;
		m_lastMagnitude = 0f;
	}

	public void GiveRandomBobble()
	{
		// Gives a full-length push of 12 in a random direction.
		SetBobbleVelocity(new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized * 12f);
	}

	/// <summary>
	/// Draws in the editor only: four 20-unit lines show the look limits, red points to the base
	/// look target, and cyan points to the mouse target and their halfway blend. The previous gizmo
	/// colour is restored afterwards.
	/// </summary>
	public void OnDrawGizmos()
	{
		Vector3 limitOne = Quaternion.AngleAxis(m_lookLimits.x, Vector3.up) * transform.forward;
		Vector3 limitTwo = Quaternion.AngleAxis(m_lookLimits.x, Vector3.down) * transform.forward;
		Vector3 limitThree = Quaternion.AngleAxis(m_lookLimits.y, Vector3.right) * transform.forward;
		Vector3 limitFour = Quaternion.AngleAxis(m_lookLimits.y, Vector3.left) * transform.forward;

		Gizmos.DrawLine(transform.position, transform.position + limitOne * 20f);
		Gizmos.DrawLine(transform.position, transform.position + limitTwo * 20f);
		Gizmos.DrawLine(transform.position, transform.position + limitThree * 20f);
		Gizmos.DrawLine(transform.position, transform.position + limitFour * 20f);

		Color currentColor = Gizmos.color;
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position, m_lookAt);
		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(transform.position, m_mouseLook);
		Vector3 look = Vector3.Lerp(m_lookAt, m_mouseLook, 0.5f);
		Gizmos.DrawLine(transform.position, look);

		Gizmos.color = currentColor;

	}
}
