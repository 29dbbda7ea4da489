/*
 * Reports its own destruction to the popup manager and carries an interview-screen flag.
 */
using UnityEngine;

public class PopupScreen : MonoBehaviour 
{
    public bool m_isInterviewScreen = false;

	void OnDestroy()
	{
		PopupManager.OnPopupClosed(this);
	}

}
