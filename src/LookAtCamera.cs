/*
 * Turns an object each frame so its forward axis points directly away from a target, keeping the
 * object turned toward that target. The target is the instance override if set, else the shared
 * static override, else the main camera. SetIsSad and SetIsHappy instead fix a world direction
 * once, and set a flag that stops Update from changing it again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A behavior to rotate an object to face the camera.
/// Useful for things like pretty 3D labels - put this script on them to have them face you.
/// </summary>
public class LookAtCamera : MonoBehaviour 
{
	/// <summary>
	/// Shared by every instance, set and cleared with SetCamOverride and ClearCamOverride. An
	/// instance's own override takes priority.
	/// </summary>
	static public GameObject g_CamOverride = null;
	[HideInInspector]
	public GameObject m_CamOverride = null;
	
	public bool m_isSad = false;
    public bool m_isHappy = false;
    protected Vector3 m_lookAt = new Vector3();

    protected void Start () 
    {
    }
    

	protected void Update () 
    {
        if (m_isSad || m_isHappy)
            return;
            
		GameObject tgt = GetTarget();
		if (tgt != null)
		{
 			Vector3 tgtPos = tgt.transform.position;

	        // This aims at a point 10 units past the object on the line from the target. With the
	        // object at (0,0,0) and the camera at (0,0,-5), the point is (0,0,10).
	        m_lookAt = transform.position + (transform.position - tgtPos).normalized * 10;
			// Uses the parent's up axis, so the object needs a parent transform.
			transform.LookAt(m_lookAt, transform.parent.up);
		}
    }
    
    public void SetIsSad()
    {
        // This class never clears the flag, so once set the object keeps the fixed facing below.
        m_isSad = true;
        Vector3 lookingat = new Vector3(-2, -3, -9);
        Vector3 lookingatThis = transform.position + lookingat * 10;
        transform.LookAt(lookingatThis);
    }
    
    public void SetIsHappy()
    {
        m_isHappy = true;
        Vector3 lookingat = Vector3.back;
        Vector3 lookingatThis = transform.position + lookingat * 10;
        transform.LookAt(lookingatThis);
    }
    
    protected GameObject GetTarget()
    {
		GameObject tgt = null;
		
    	if (m_CamOverride != null)
    	{
    		tgt = m_CamOverride;
    	}
    	else if (g_CamOverride != null)
    	{
    		tgt = g_CamOverride;
    	}
    	else if (Camera.main != null)
    	{
			tgt = Camera.main.gameObject;
		}
		
		return tgt;
	}
	
	static public void SetCamOverride(GameObject goIn)
	{
		g_CamOverride = goIn;
	}
	
	static public void ClearCamOverride()
	{
		g_CamOverride = null;
	}
	
    [ContextMenu("Print forward vector")]
	public void GetForwardVector(){
		Debug.Log(transform.forward);
	}
}
