/*
 * Relays pointer enter and exit, and a right click while hovered, as SendMessageUpwards calls to
 * this object and its ancestors, passing itself as the argument. An empty message name turns that
 * relay off.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonRolloverHelper : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
{
	public string PointerEnterMessage = "onMouseRollover";

	public string PointerExitMessage = "onMouseRolloff";

	public string RightClickMessage = "";

	private bool m_bIsRolledOver;

	public void OnPointerEnter(PointerEventData pointerEventData)
	{
		m_bIsRolledOver = true;
		if (PointerEnterMessage != "")
		{
			SendMessageUpwards(PointerEnterMessage, this);
		}
	}

	public void OnPointerExit(PointerEventData pointerEventData)
	{
		m_bIsRolledOver = false;
		if (PointerExitMessage != "")
		{
			SendMessageUpwards(PointerExitMessage, this);
		}
	}

	/// <summary>
	/// Right clicks are polled every frame, but they only count while the pointer is over the
	/// object.
	/// </summary>
	private void Update()
	{
		if (m_bIsRolledOver && Input.GetMouseButtonDown(1) && RightClickMessage != "")
		{
			SendMessageUpwards(RightClickMessage, this);
		}
	}
}
