/*
 * Drives the map camera with two transforms. This object is the rig that pans on X and Z and turns
 * on yaw and pitch, while the main camera's local Y is the zoom height. Each frame `Update` turns
 * that height into a zoom percent and publishes a curve-shaped copy in `s_fZoomPercent`. It then
 * applies left-drag panning, scroll-wheel zoom momentum, middle-drag or Q/E turning, keyboard
 * movement and bounds clamping. Last, it sets depth of field and tilt-shift by zoom. Input is
 * ignored while a popup or chat typing is active, and a running cutscene skips the movement but
 * still updates the effects.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    private float m_fSpeed_ZoomedIn = 5.0f;
    private float m_fSpeed_ZoomedOut = 10.0f;

    /// <summary>
    /// A scroll tick sets the momentum to ±23 units per frame; friction of 90 per second takes it
    /// back to zero in about 0.26 seconds.
    /// </summary>
    private static float ZOOM_MOMENTUM_ACCELERATION = 23.0f;
    private static float ZOOM_MOMENTUM_FRICTION = 90f;
    /// <summary>
    /// Starting negative makes the camera sink from its starting maximum height during the first
    /// fraction of a second.
    /// </summary>
    private float m_fZoomMomentum = -20f;
    public AnimationCurve zoomColorLerp = AnimationCurve.Linear(0, 0, 1, 1);

    /// <summary>
    /// The X and Z clamps blend the zoomed-in and zoomed-out pairs by zoom percent; the zoom-height
    /// clamp uses only the zoomed-in pair's Y.
    /// </summary>
    public Vector3 m_v3BoundsZoomedOut_Min = new Vector3(-1500.0f, 200.0f, -1000.0f);
    public Vector3 m_v3BoundsZoomedOut_Max = new Vector3(1500.0f, 1450.0f, 1000.0f);

    public Vector3 m_v3BoundsZoomedIn_Min = new Vector3(-1500.0f, 200.0f, -1000.0f);
    public Vector3 m_v3BoundsZoomedIn_Max = new Vector3(1500.0f, 1450.0f, 1000.0f);

    private bool m_bPanningWithMouse = false;
    private Vector3 m_v3StartPanMousePos = Vector2.zero;
    private Vector3 m_v3StartPanCamPos = Vector3.zero;

    private bool m_bRotatingWithMouse = false;
    private Vector3 m_v3StartRotateMousePos = Vector2.zero;
    private float m_fStartRotateCamRotY = 0;

    private float m_fTiltWhenZoomedIn = -60.0f;
    private float m_fTiltWhenZoomedOut = -10.0f;

    private float m_fRotateMin = -50.0f;
    private float m_fRotateMax = 50.0f;

    /// <summary>
    /// `Update` blends between these three settings (and the three tilt-shift values below) by zoom
    /// percent.
    /// </summary>
    private Vector3 m_v3DOF_NearCam = new Vector3(160.09f, 0.24f, 100.0f);
    private Vector3 m_v3DOF_FarCam = new Vector3(100.0f, 0.1f, 1.0f);
    private Vector3 m_v3DOF_FurthestCam = new Vector3(100.0f, 0.1f, 1.0f);

    private float m_fTileShift_NearCam = 1.0f;
    private float m_fTileShift_FarCam = 0.4f;
    private float m_fTileShift_FurthestCam = 0.010f;

    // Use this for initialization
    void Start()
    {
        // Starting at the maximum height means the camera starts fully zoomed out.
        Camera.main.transform.localPosition = new Vector3(Camera.main.transform.localPosition.x, m_v3BoundsZoomedOut_Max.y, Camera.main.transform.localPosition.z);
        // Lerp with t = 1 simply yields the furthest setting.
        Helpers.SetDepthOfField(Vector3.Lerp(m_v3DOF_NearCam, m_v3DOF_FurthestCam, 1.0f));
    }

    /// <summary>
    /// Bounds 200–1450 and a height of 825 give 0.5, so the tilt is -35 degrees. Returns 0 when no
    /// `CameraMovement` exists in the scene, and searches the scene on each call.
    /// </summary>
    public static float GetZoomAngle(float zoomDistance)
    {
        CameraMovement camMove = UnityEngine.Object.FindObjectOfType<CameraMovement>();
        if (camMove != null)
        {
            float zoomPercent = (zoomDistance - camMove.m_v3BoundsZoomedIn_Min.y) / (camMove.m_v3BoundsZoomedIn_Max.y - camMove.m_v3BoundsZoomedIn_Min.y);

            return Mathf.Lerp(camMove.m_fTiltWhenZoomedIn, camMove.m_fTiltWhenZoomedOut, zoomPercent);
        }

        return 0.0f;
    }
    

    /// <summary>
    /// Written by `Update` each frame so that other code can read the reshaped zoom value without a
    /// reference to the component.
    /// </summary>
    public static float s_fZoomPercent = 0.0f;
    public static float GetZoomPercent()
    {
        return s_fZoomPercent;
    }

    private void Update()
    {
        if(PopupManager.IsShowingAPopup() || ChatBoxWnd.IsTypingInChat())
        {
            // The drag is cancelled so that a mouse release over a popup does not leave the camera
            // stuck panning.
            m_bPanningWithMouse = false;
            return;
        }

        if (Camera.main == null)
            return;

        Vector3 v3CamPosition = this.transform.localPosition;
        Vector3 v3CamZoomPosition = Camera.main.transform.localPosition;
        float fZoomPercent = (v3CamZoomPosition.y - m_v3BoundsZoomedIn_Min.y) / (m_v3BoundsZoomedIn_Max.y - m_v3BoundsZoomedIn_Min.y);
        s_fZoomPercent = zoomColorLerp.Evaluate(fZoomPercent);

        if (!m_runningCutscene)
        {
            // Momentum decays toward zero from either side and is clamped so that it never
            // overshoots past zero.
            if (m_fZoomMomentum > 0)
            {
                m_fZoomMomentum -= Time.deltaTime * ZOOM_MOMENTUM_FRICTION;
                if (m_fZoomMomentum < 0) m_fZoomMomentum = 0;
            }
            else if (m_fZoomMomentum < 0)
            {
                m_fZoomMomentum += Time.deltaTime * ZOOM_MOMENTUM_FRICTION;
                if (m_fZoomMomentum > 0) m_fZoomMomentum = 0;
            }

            // While the drag lasts, the position is the press-time position plus half the mouse
            // offset since the press, so movement does not accumulate frame by frame.
            if (!m_bPanningWithMouse && Input.GetMouseButtonDown(0))
            {
                m_bPanningWithMouse = true;
                m_v3StartPanMousePos = Input.mousePosition;
                m_v3StartPanCamPos = this.transform.localPosition;
            }
            else if (m_bPanningWithMouse)
            {
                Vector3 v3 = m_v3StartPanMousePos - Input.mousePosition;
                // The screen offset is turned by the rig's yaw, so drags follow the view
                // direction; screen Y maps to world Z.
                v3 = Quaternion.Euler(0, this.transform.localEulerAngles.y, 0) * new Vector3(v3.x, 0, v3.y);

                v3CamPosition.x = m_v3StartPanCamPos.x + (v3.x * 0.5f);
                v3CamPosition.z = m_v3StartPanCamPos.z + (v3.z * 0.5f);

                if (Input.GetMouseButtonUp(0))
                {
                    m_bPanningWithMouse = false;
                }
            }


            // Zooming, turning and keyboard movement are handled only when no pan drag is in
            // progress.
            if (!m_bPanningWithMouse)
            {
                float fScroll = Input.GetAxis("Mouse ScrollWheel");
                // Scrolling down gives positive momentum, which raises the camera (zooms out);
                // scrolling up lowers it.
                if (fScroll < 0)
                {
                    m_fZoomMomentum = ZOOM_MOMENTUM_ACCELERATION;
                }
                else if (fScroll > 0)
                {
                    m_fZoomMomentum = -ZOOM_MOMENTUM_ACCELERATION;
                }

                //Rotation
                float fRotatex = Mathf.Lerp(m_fTiltWhenZoomedIn, m_fTiltWhenZoomedOut, fZoomPercent);
                float fRotatey = this.transform.localEulerAngles.y;
                float fRotatez = this.transform.localEulerAngles.z;


                // A middle drag sets yaw to the press-time yaw plus a quarter of the horizontal
                // mouse offset, so 100 pixels turns 25 degrees. Q and E turn at 200 degrees per
                // second, and only when no middle drag is active.
                if (!m_bRotatingWithMouse && Input.GetMouseButtonDown(2))
                {
                    m_bRotatingWithMouse = true;
                    m_v3StartRotateMousePos = Input.mousePosition;
                    m_fStartRotateCamRotY = this.transform.rotation.eulerAngles.y;
                }
                else if (m_bRotatingWithMouse)
                {
                    Vector3 v3RotateDelta = m_v3StartRotateMousePos - Input.mousePosition;
                    fRotatey = m_fStartRotateCamRotY + (v3RotateDelta.x * 0.25f);

                    if (Input.GetMouseButtonUp(2))
                    {
                        m_bRotatingWithMouse = false;
                    }
                }
                else if (Input.GetKey(KeyCode.Q))
                {
                    fRotatey = fRotatey + (Time.deltaTime * 200f);
                }
                else if (Input.GetKey(KeyCode.E))
                {
                    fRotatey = fRotatey - (Time.deltaTime * 200f);
                }

                // Pitch is recomputed from zoom every frame, so the tilt follows height: -60 when
                // fully in, -10 when fully out.
                this.transform.localEulerAngles = new Vector3(fRotatex, fRotatey, this.transform.localEulerAngles.z);

                //Keyboard Movement
                float fSpeed = Mathf.Lerp(m_fSpeed_ZoomedIn, m_fSpeed_ZoomedOut, fZoomPercent);
                // The axis input is turned by yaw and added once per frame at a speed of 5 (zoomed
                // in) to 10 (zoomed out); a full axis at half zoom moves 7.5.
                Vector3 v3 = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
                v3 = Quaternion.Euler(0, this.transform.eulerAngles.y, 0) * v3;
                float fx = v3CamPosition.x + (v3.x * fSpeed);
                float fz = v3CamPosition.z + (v3.z * fSpeed);
                v3CamPosition = new Vector3(fx, v3CamPosition.y, fz);
            }

            //Clamp Bounds X,Z
            float fMin = Mathf.Lerp(m_v3BoundsZoomedIn_Min.x, m_v3BoundsZoomedOut_Min.x, fZoomPercent);
            // With the default bounds the in and out pairs are equal, so X stays within -1500 to
            // 1500 at any zoom.
            float fMax = Mathf.Lerp(m_v3BoundsZoomedIn_Max.x, m_v3BoundsZoomedOut_Max.x, fZoomPercent);
            if (v3CamPosition.x < fMin)
            {
                v3CamPosition.x = fMin;
            }
            else if (v3CamPosition.x > fMax)
            {
                v3CamPosition.x = fMax;
            }

            fMin = Mathf.Lerp(m_v3BoundsZoomedIn_Min.z, m_v3BoundsZoomedOut_Min.z, fZoomPercent);
            fMax = Mathf.Lerp(m_v3BoundsZoomedIn_Max.z, m_v3BoundsZoomedOut_Max.z, fZoomPercent);
            if (v3CamPosition.z < fMin)
            {
                v3CamPosition.z = fMin;
                m_fZoomMomentum = 0;
            }
            else if (v3CamPosition.z > fMax)
            {
                v3CamPosition.z = fMax;
                m_fZoomMomentum = 0;
            }

            //Clamp Bounds Y (Zoom)
            v3CamZoomPosition.y += m_fZoomMomentum;
            // Height is clamped to the zoomed-in Y range, 200–1450 by default, after momentum is
            // added.
            if (v3CamZoomPosition.y < m_v3BoundsZoomedIn_Min.y)
            {
                v3CamZoomPosition.y = m_v3BoundsZoomedIn_Min.y;
            }
            else if (v3CamZoomPosition.y > m_v3BoundsZoomedIn_Max.y)
            {
                v3CamZoomPosition.y = m_v3BoundsZoomedIn_Max.y;
            }

            //Final Set
            this.transform.localPosition = v3CamPosition;
            // Rig position and zoom height are written only here, after every clamp.
            Camera.main.transform.localPosition = v3CamZoomPosition;
        }
        else
        {
            // During a cutscene any pan drag is dropped and neither transform is moved.
            m_bPanningWithMouse = false;
        }

        // Above 10% zoom, the effects blend from the far setting to the furthest; at or below it,
        // they blend from near to far. Both blends use the same percent.
        if (fZoomPercent > 0.1f)
        {
            Helpers.SetDepthOfField(Vector3.Lerp(m_v3DOF_FarCam, m_v3DOF_FurthestCam, fZoomPercent));
            Helpers.SetTiltShift(Mathf.Lerp(m_fTileShift_FarCam, m_fTileShift_FurthestCam, fZoomPercent));
        }
        else
        {
            Helpers.SetDepthOfField(Vector3.Lerp(m_v3DOF_NearCam, m_v3DOF_FarCam, fZoomPercent));
            Helpers.SetTiltShift(Mathf.Lerp(m_fTileShift_NearCam, m_fTileShift_FarCam, fZoomPercent));
        }
    }

    //CUTSCENE
    public bool m_runningCutscene = false;
    public GameObject prefabToSpawn;
    private int m_DebugObjsSpawned;
}
