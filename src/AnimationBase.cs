using System;
using UnityEngine;
using UnityEngine.UI;


/**
Abstract class for animations.
Use, inherit from this, add to a GameObject, then set m_speed and subscribe to OnCompleted to hook up the animation to run.
**/
public abstract class AnimationBase : MonoBehaviour
{
    // Delegate type for when animation is done
	public delegate void AnimationCompletedDelegate(object userData);
	/// <summary>
	/// Fires once with m_userData when the timer reaches 1.
	/// </summary>
	public event AnimationCompletedDelegate OnCompleted;

    // Passed out to OnCompleted
	protected object m_userData;

    // How long the animation should last to be completed (in seconds)
	public float m_speed;

    // Animation timer
	private float m_time;

    // Just a means to stop the animation once completed
	protected bool m_finished = false;

    /**
    Just set the object userData
    This userData is what will be passed back to OnCompleted later. Useful for distinguishing animations.
    **/
    public void SetuserData(object userData)
    {
        m_userData = userData;
    }

    // Abstract update animation for derived animation classes.
    protected abstract void AnimUpdate(float curTime);

    /// <summary>
    /// m_speed is a duration in seconds; at 0 the division yields infinity or NaN, and the step
    /// does not end the animation normally.
    /// </summary>
    void Update()
    {
        // If completed, return early.
        if (m_finished)
            return;

        // Update animation timer
        m_time = Mathf.Clamp01(m_time + (Time.deltaTime / m_speed));

        // Run AnimUpdate
        AnimUpdate(m_time);

        // Handle animation completion
        if (m_time >= 1)
        {
            // Callback into registered methods
            if (OnCompleted != null)
                OnCompleted(m_userData);

            // Destroy ourselves
            Destroy(this);

            // Set completion flag
            m_finished = true;
        }
    }

    /// <summary>
    /// Raises OnCompleted without destroying the component or setting m_finished.
    /// </summary>
    protected void Finihsed()
    {
        // Callback into registered methods
        if (OnCompleted != null)
            OnCompleted(m_userData);
    }
}
