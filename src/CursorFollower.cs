using UnityEngine;

public class CursorFollower : MonoBehaviour {

	//This lets you account for the sprite you chose doesnt actually 
	//represent the point/pixel of the cursor...
	public Vector3 offset;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Camera.main != null)
		{
			// Using the near clip plane as depth places the object just in front of the camera.
			// The offset is added in screen space before conversion.
			transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane) + offset);
			// Copying the camera rotation keeps the sprite facing the view.
			this.transform.rotation = Camera.main.transform.rotation;
		}
	}
}
