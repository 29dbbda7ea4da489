using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class InterviewCameraPosition : MonoBehaviour
{
	public string m_tag = "";

	public PostProcessVolume m_targetPPVolume;

	// Starts deactived
	private void Start()
	{
		// Start runs only once, so reactivating this object later will not deactivate it again.
		gameObject.SetActive(value: false);
	}
}
