using UnityEngine;

/**
Our components to do animations need to expose a delegate for when they're finished that accepts a UserData object, ex:

delegate Foo(object userData)
**/

// --------------------------- [Defered Action] -------------------------
// This defers an action, useful for maybe animations, or delayed reactions.


public class DelayedAction : AnimationBase
{ 
    /// <summary>
    /// Does nothing each frame, so only the OnCompleted callback after m_speed seconds matters.
    /// </summary>
    protected override void AnimUpdate(float curTime)
    {

    }
}
