using UnityEngine;

public class GamePieceLocation : MonoBehaviour
{
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDrawGizmos(){
		Gizmos.color = Color.green;
		// Radius 10 is in world units; gizmos are drawn only in the editor.
		Gizmos.DrawSphere(transform.position,10);
	}

}
