/*
 * Pushes a bobble into every BobbleheadNeck on this object and its children: a given velocity, a
 * fixed horizontal push whose side is picked by a coin flip, or each neck's own random bobble.
 */
using UnityEngine;

public class BobbleheadBobbleHelper : MonoBehaviour
{
    public void GiveBobble(Vector2 strength)
    {
        BobbleheadNeck[] necks = GetComponentsInChildren<BobbleheadNeck>();
        if (necks != null)
        {
            foreach (var neck in necks)
            {
                neck.SetBobbleVelocity(strength);
            }
        }
    }

    public void GiveHorizontalBobble()
    {
        GiveBobble(Vector2.left * 12f * (UnityEngine.Random.Range(0, 2) > 0 ? -1f : 1f));
    }
    public void GiveRandomBobble()
    {
        BobbleheadNeck[] necks = GetComponentsInChildren<BobbleheadNeck>();
        if (necks != null)
        {
            foreach (var neck in necks)
            {
                neck.GiveRandomBobble();
            }
        }
    }
}
