using UnityEngine;

/**
Our components to do animations need to expose a delegate for when they're finished that accepts a UserData object, ex:

delegate Foo(object userData)
**/

public class CameraPan : AnimationBase
{
	// Camera target data
    [SerializeField]
	public Vector3 m_targetPosition;
	[SerializeField]
	public Vector2 m_targetFacingAngle;
	[SerializeField]
	public float m_targetZoomDistance;

	// Camera start data
    [SerializeField]
	private Vector3 m_startingPosition;
	[SerializeField]
	private Vector2 m_startingAngle;
	[SerializeField]
	private float m_startingZoom;

	// Camera ref
    [SerializeField]
	private Transform m_camTransform;


    [SerializeField]
    private bool m_cameraMovementWasEnabled = false;

    /// <summary>
    /// Stops CameraMovement for the pan so it cannot fight the animation; OnDestroy restores its
    /// earlier state.
    /// </summary>
    void Start()
    {
        var camMovement = GetComponent<CameraMovement>();
        if(camMovement != null)
        {
            m_cameraMovementWasEnabled = camMovement.enabled;
            camMovement.enabled = false;
        }

        // Grab cam transform
        m_camTransform = Camera.main.transform;

        // Grab start data
        m_startingPosition = transform.position;
        m_startingAngle = new Vector2(transform.eulerAngles.x, transform.eulerAngles.y);
        // Maps yaw into -180..180 so the lerp toward the target takes the short way round zero,
        // for example 350 becomes -10.
        if (m_startingAngle.y > 180)
            m_startingAngle.y -= 360;

        // Zoom is relative to camera transform
        m_startingZoom = m_camTransform.localPosition.y;
    }

    void OnDestroy()
    {
        var camMovement = GetComponent<CameraMovement>();
        if(camMovement != null)
        {
            camMovement.enabled = m_cameraMovementWasEnabled;
        }
    }

    /// <summary>
    /// Position eases with SmoothStep, while angle and zoom change linearly with time.
    /// </summary>
    protected override void AnimUpdate(float curTime)
    {
        var newCamPos = m_camTransform.localPosition;

        var pos = Vector3.Lerp(
            m_startingPosition,
            m_targetPosition,
            Mathf.SmoothStep(0, 1, curTime)
        );

        Vector2 facingAngle = Vector2.Lerp(
            m_startingAngle,
            m_targetFacingAngle,
            curTime
        );

        newCamPos.y = Mathf.Lerp(
            m_startingZoom,
            m_targetZoomDistance,
            curTime
        );

        transform.position = pos;
        transform.eulerAngles = facingAngle;
        m_camTransform.localPosition = newCamPos;
    }
}
