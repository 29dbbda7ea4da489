/*
 * Keeps this object at another object's position plus a fixed offset, updated every frame.
 */
using UnityEngine;

public class FollowGamePiece : MonoBehaviour
{
    private GameObject objectToFollow;
    private Vector3 offsetToApply;

    // Update is called once per frame
    void Update()
    {
        if (objectToFollow != null)
        {
            this.transform.position = objectToFollow.transform.position + offsetToApply;
        }
    }

    /// <summary>
    /// A null target hides this object and stops the following; any other target shows it.
    /// </summary>
    public void SetPieceToFollow(GameObject pieceToFollow, Vector3 offsetToApply)
    {
        objectToFollow = pieceToFollow;
        this.offsetToApply = offsetToApply;

        if (objectToFollow == null)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
        }
    }
}
