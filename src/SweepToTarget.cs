/*
 * Moves an object from a start position toward a target over a set time. The main axis follows an
 * animation curve, and the other axis moves linearly. After an optional delay, the object is
 * placed each frame; when the sweep ends, it plays a sound and destroys itself. Nothing moves
 * while the target is unset.
 */
using UnityEngine;

public class SweepToTarget : MonoBehaviour
{
	public bool m_isVertical;
	public AnimationCurve m_sweepCurve;
	public float m_sweepSpeed;
	private float m_sweepTime;
	public Transform m_target;
	public Vector3 m_targetOffset;
	public SoundFxType m_finishedSound;

	public Vector3 m_startingPosition;
	public float m_startDelay;

	public float m_sweepAxisSpeed;

	// Update is called once per frame
	void Update()
	{
		if (m_target != null)
		{
			if (m_startDelay > 0.0f)
			{
				m_startDelay -= Time.deltaTime;
			}
			else
			{
				// Progress runs from 0 to 1 over m_sweepSpeed seconds; for example, 2 gives 0.5
				// per second.
				m_sweepTime += Time.deltaTime / m_sweepSpeed;
				float flerpValue = m_sweepCurve.Evaluate(m_sweepTime);

				// Only x and y are set, so the object stays at z 0 throughout.
				Vector3 newPosition = Vector3.zero;
				Vector3 targetPos = m_target.position + m_targetOffset;

				// The cross axis advances linearly at m_sweepAxisSpeed times progress, and Lerp
				// clamps it at the target.
				float flerpValue2 = m_sweepTime * m_sweepAxisSpeed;

				// The main axis uses LerpUnclamped, so curve values outside 0 to 1 overshoot past
				// the start or target.
				if (m_isVertical)
				{
					newPosition.x = Mathf.Lerp(m_startingPosition.x, targetPos.x, flerpValue2);
					newPosition.y = Mathf.LerpUnclamped(m_startingPosition.y, targetPos.y, flerpValue);
				}
				else
				{
					newPosition.x = Mathf.LerpUnclamped(m_startingPosition.x, targetPos.x, flerpValue);
					newPosition.y = Mathf.Lerp(m_startingPosition.y, targetPos.y, flerpValue2);
				}

				transform.position = newPosition;

				// check for the end condition

				if (m_sweepTime >= 1.0f)
				{
					SoundSystem.PlaySound(m_finishedSound);
					Destroy(gameObject);
				}
			}
		}
	}
}
