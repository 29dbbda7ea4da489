/*
 * Switches off this GameObject's Animator whenever DoDisable is invoked.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class DisableAnimatorEvent : MonoBehaviour
{
    private Animator anim;

    private void Start()
    {
        anim = GetComponent<Animator>();
    }

    private void DoDisable()
    {
        // Guards against DoDisable running before Start has cached the Animator.
        if (anim != null)
        {
            anim.enabled = false;
        }
    }
}
