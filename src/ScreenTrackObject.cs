/*
 * Keeps a UI element over a world object each frame by projecting the object's position to screen
 * space.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class ScreenTrackObject : MonoBehaviour
{
	public Transform m_targetObject;
	private RectTransform m_myTrans;
	public Camera m_cam;

	// Use this for initialization
	void Start()
	{
		m_myTrans = GetComponent<RectTransform>();
		if (m_cam == null)
		{
			// Falls back to the main camera when none is assigned.
			m_cam = Camera.main;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (m_targetObject != null && m_cam != null)
		{
			Vector3 screenPos = m_cam.WorldToScreenPoint(m_targetObject.transform.position);
			// Depth is dropped so that only the screen x and y place the element.
			screenPos.z = 0.0f;
			m_myTrans.position = screenPos;
		}
	}
}
