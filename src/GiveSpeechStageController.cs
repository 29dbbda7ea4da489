/*
 * Sets up the speech stage: it puts a candidate's bobblehead on a locator, sets the name, subtitle
 * and topic texts, and exposes the render camera's texture for display elsewhere. The single
 * instance is stored in a static field in Awake so other code can reach it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiveSpeechStageController : MonoBehaviour
{
	public static GiveSpeechStageController g_giveSpeechStage;
	/// <summary>
	/// Local scale given to each candidate bobblehead placed on the stage.
	/// </summary>
	static Vector3 CANDIDATE_SCALE = new Vector3(1.05f, 1.05f, 1.05f);

	public Text m_candidateNameText;
	public Text m_subtextMesh = null;
	public Text m_topicMesh = null;

	public Transform m_candidateLocator;
	public GameObject m_candidateLookTarget;
	public Camera m_renderCam;

	void Awake()
	{
		g_giveSpeechStage = this;
	}

	/// <summary>
	/// Clears the locator and then builds the bobblehead for the given candidate ID. If the ID is
	/// unknown, the locator is left empty. Nothing happens without a locator.
	/// </summary>
	public void SetCandidate(string candidateID)
	{
		if (m_candidateLocator != null)
		{
			foreach (Transform child in m_candidateLocator)
			{
				Destroy(child.gameObject);
			}

			CCandidateInfo cInfo = DataManager.GetCandidateInfo(candidateID);
			if (cInfo != null)
			{
				GameObject candidateObj = BobbleheadHelper.GetOrBuildBobblehead(cInfo, m_candidateLocator);
				if (candidateObj != null)
				{
					candidateObj.transform.localScale = CANDIDATE_SCALE;
					candidateObj.transform.localRotation = Quaternion.identity;
					candidateObj.transform.localPosition = Vector3.zero;

					BobbleheadNeck neck = candidateObj.GetComponentInChildren<BobbleheadNeck>();
					if (neck != null)
					{
						// The neck looks at the stage's own target instead of the camera and
						// starts with a random bobble.
						neck.m_CamOverride = m_candidateLookTarget;
						neck.GiveRandomBobble();
					}
				}
			}
		}
	}

	public void SetTargetText(string target)
	{
		if (m_candidateNameText != null)
		{
			m_candidateNameText.text = target;
		}
	}

	public void SetSubtext(string subtext)
	{
		if (m_subtextMesh != null)
		{
			m_subtextMesh.text = subtext;
		}
	}

	public void SetTopic(string topic)
	{
		if (m_topicMesh != null)
		{
			m_topicMesh.text = topic;
		}
	}

	/// <summary>
	/// Returns the texture the stage camera renders into, or null when no camera is set.
	/// </summary>
	public UnityEngine.Texture GetRenderTexture()
	{
		if (m_renderCam != null)
		{
			return m_renderCam.targetTexture;
		}
		else
		{
			return null;
		}
	}
}
