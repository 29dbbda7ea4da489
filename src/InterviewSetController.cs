/*
 * Stages the interview set and moves its camera. Start puts a bobblehead for the current player's
 * candidate under the candidate locator, and puts a host bobblehead, chosen from the interview's
 * host asset, under the host locator. The static Pan finds the controller and calls PanToCamera,
 * which stores the camera's start pose and the target locator. Update then runs UpdatePan each
 * frame, moving the camera toward that locator and cross-fading the old and new post-process
 * volumes over the given duration. g_interviewInfo must be set before Start runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Audio;

public class InterviewSetController : MonoBehaviour
{
    public Transform        m_camera;
    public Transform        m_candidateLocator;
    public Transform        m_hostLocator;
    /// <summary>
    /// PanToCamera uses the first entry whose m_tag matches; an unknown tag leaves the current pan
    /// as it is.
    /// </summary>
    public List<InterviewCameraPosition> m_cameraLocators;
    /// <summary>
    /// The start pose is captured once per pan, so interpolation runs from a fixed origin instead
    /// of from the camera's moving position.
    /// </summary>
    Transform m_panTarget;
    Vector3 m_panPosStart;
    Vector3 m_panAngleStart;

    [SerializeField]
    private PostProcessVolume m_ppTarget;
    /// <summary>
    /// PanToCamera moves the previous target here, so the old look fades out while the new one
    /// fades in.
    /// </summary>
    private PostProcessVolume m_ppCurr;
    private float	m_panTime;
    private float	m_panDuration;

    static private InterviewSetController s_instance;
    /// <summary>
    /// Falls back to a scene search on first access, so Pan works even before this component's
    /// Start has run.
    /// </summary>
    static public InterviewSetController g_instance 
    {
        get 
        {
            if (s_instance == null)
            {
                s_instance = GameObject.FindObjectOfType<InterviewSetController>();
            }
            return s_instance;
        } 
    }

    public static InterviewInfo g_interviewInfo;
    private Vector3 m_v3DOF = new Vector3(199.09f, .2f, 100.0f);

    // Use this for initialization
    void Start()
    {
        // Only the first controller keeps the singleton; a later one removes this component, not
        // its GameObject, and builds nothing.
        if (s_instance == null)
        {
            s_instance = this;
        }
        else if (s_instance != this)
        {
            Destroy(this);
            return;
        }

        var candidateBobblehead = BobbleheadHelper.GetOrBuildBobblehead(World.g_World.GetCurrentPlayer().GetCandidate(), m_candidateLocator, PartyCategories.PARTY_INVALID);

        float scale = 80.0f;
        if (candidateBobblehead != null)
        {
            candidateBobblehead.transform.localScale = Vector3.one * scale;
            candidateBobblehead.transform.eulerAngles += Vector3.up * 180.0f;
        }

        // Is there a config we can use?
        string bobbleName = g_interviewInfo.m_HostAsset.Replace(".candidatecfgxml", "");

        // Use default prefab?
        bool bUseDefaultPrefab = true;
        // The host asset name without its .candidatecfgxml extension is tried first as a
        // bobblehead config; a config plus the shared template yields a configured template,
        // otherwise the name is loaded as a prefab with Temp_Bobblehead as fallback.
        var bobbleConfig = DataManager.GetBobbleheadConfig(bobbleName);
        if (bobbleConfig != null)
        {
            GameObject bobbleTemplate = AssetBundleManager.LoadAsset<GameObject>("TemplateBobblehead", "candidates");

            if (bobbleTemplate != null)
            {
                var bobbleheadGO = Instantiate(bobbleTemplate, m_hostLocator);
                BobbleheadObject bobblehead = bobbleheadGO.GetComponent <BobbleheadObject>();

                if (bobblehead != null)
                {
                    bobblehead.SetConfig(bobbleConfig);
                }

                bobbleheadGO.transform.localScale = Vector3.one * scale;
                bobbleheadGO.transform.localEulerAngles += Vector3.up * 180.0f;

                bUseDefaultPrefab = false;
            }
        }
        if (bUseDefaultPrefab)
        {
            var template = AssetBundleManager.LoadAsset<GameObject>(bobbleName, "candidates");
            if (template == null)
            {
                template = AssetBundleManager.LoadAsset<GameObject>("Temp_Bobblehead", "candidates");
            }

            if (template != null)
            {
                var bobblehead = Instantiate(template, m_hostLocator);
                bobblehead.transform.localScale = Vector3.one * scale;
                bobblehead.transform.eulerAngles += Vector3.up * 180.0f;
            }
        }
    }

    private void Update()
    {
        UpdatePan(Time.deltaTime);
    }

    void UpdatePan(float deltaTime)
    {
        // The zero-delta case lets PanToCamera's immediate call apply the pose at once; before any
        // pan, duration and time are both zero, so a normal frame skips the block.
        if (m_panDuration > m_panTime || deltaTime == 0.0f)
        {
            m_panTime += deltaTime;
            // A zero duration gives 1 and the camera snaps to the target; duration 2 after 0.5 s
            // gives 0.25. Lerp and Slerp clamp t at 1 if the last frame overshoots.
            float fAttenutaion = (m_panDuration > 0.0f) ? m_panTime / m_panDuration : 1.0f;
            Vector3 v3Pos = Vector3.Lerp(m_panPosStart, m_panTarget.position, fAttenutaion);
            Vector3 v3Angle = Vector3.Slerp(m_panAngleStart, m_panTarget.eulerAngles, fAttenutaion);

            // Fading from volume A to B at 0.25 sets B's weight to 0.25 and A's to 0.75; the same
            // volume twice leaves the weights unchanged.
            if (m_ppTarget != m_ppCurr)
            {
                if(m_ppTarget)
                {
                    m_ppTarget.weight = fAttenutaion;
                }
                if(m_ppCurr)
                {
                    m_ppCurr.weight = (1.0f - fAttenutaion);
                }
            }

            m_camera.transform.position = v3Pos;
            m_camera.transform.eulerAngles = v3Angle;
        }
    }

    public void PanToCamera(string tag, float panSpeed)
    {
        InterviewCameraPosition camLocation = m_cameraLocators.Find(x => x.m_tag == tag);
        if (camLocation != null)
        {
            m_panTarget = camLocation.transform;
            m_ppCurr = m_ppTarget;
            m_ppTarget = camLocation.m_targetPPVolume;
            m_panPosStart = m_camera.position;
            m_panAngleStart = m_camera.eulerAngles;
            m_panTime = 0.0f;
            // panSpeed is the duration in seconds, so a larger value pans more slowly.
            m_panDuration = panSpeed * 1.0f;
            UpdatePan(0.0f);

            // The candidate's head follows the mouse only for the response camera; any other tag
            // turns following off.
            BobbleheadNeck candidateNeck = m_candidateLocator.GetComponentInChildren<BobbleheadNeck>();
            if (candidateNeck != null)
            {
                bool bFollow = (tag == "response");
                candidateNeck.m_followMouse = bFollow;
            }
        }
    }

    public static void Pan(string tag, float panSpeed)
    {
        InterviewSetController instance = g_instance;
        if(instance)
        {
            instance.PanToCamera(tag, panSpeed);
        }
    }
}
