/*
 * Animates an indicator object sliding within this object's rect along X, Y or both.
 * SlideToPercent records the start point and the offset to the target, resets progress to zero and
 * queues an optional callback. Update then advances progress by frame time over the duration,
 * places the indicator along the curve, and at the end fires the queued callbacks and discards
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SlidingBar : MonoBehaviour {

    public GameObject m_BarBase;
    public GameObject m_BarInidicator;
    public bool m_bSlideOnXAxis;
    public bool m_bSlideOnYAxis;
    public AnimationCurve m_SlideCurve;

    private float minXBound;
    private float minYBound;

    private float maxXBound;
    private float maxYBound;

    private Vector2 startingPosition;
    private Vector2 currentMovementToTarget;

    private float currentPercentTowardsTarget;
    private float currentAnimationDuration;

    UnityEvent onSlideCompleteCallback;

	void Awake()
    {
        onSlideCompleteCallback = new UnityEvent();
        RectTransform rt = GetComponent<RectTransform>();

        // Bounds run half the size each side of the centre, so a width of 200 gives -100 to 100.
        minXBound = -rt.sizeDelta.x * 0.5f;
        minYBound = -rt.sizeDelta.y * 0.5f;

        maxXBound = rt.sizeDelta.x * 0.5f;
        maxYBound = rt.sizeDelta.y * 0.5f;
    }

	// Update is called once per frame
	void Update ()
    {
        if (currentPercentTowardsTarget < 1.0f)
        {
            float percent = m_SlideCurve.Evaluate(currentPercentTowardsTarget);

            m_BarInidicator.transform.localPosition = (percent * currentMovementToTarget) + startingPosition;

            // Progress is linear in time, and the curve only shapes the position. With a duration
            // of zero the step is infinite, so the slide finishes on the next frame.
            currentPercentTowardsTarget += ((Time.deltaTime) / currentAnimationDuration);
            if (currentPercentTowardsTarget >= 1.0f)
            {
                // The final frame is drawn at the curve end, before the callback fires.
                m_BarInidicator.transform.localPosition = (m_SlideCurve.Evaluate(1.0f) * currentMovementToTarget) + startingPosition;
                onSlideCompleteCallback.Invoke();
                // A fresh event drops all listeners, so each queued callback fires only once.
                onSlideCompleteCallback = new UnityEvent();

                currentPercentTowardsTarget = 1.0f;
            }
        }        
	}

    public void Reset()
    {
        // Drops pending callbacks and snaps the indicator to the centre. A slide still in progress
        // keeps moving on the next Update.
        onSlideCompleteCallback = new UnityEvent();

        m_BarInidicator.transform.localPosition = Vector2.zero;
    }

    public void SlideToPercent(float slidePercent, float duration = 0.5f, UnityAction callback = null)
    {
        startingPosition = m_BarInidicator.transform.localPosition;
        // Example: width 200 and slidePercent 0.75 give x = 200 * 0.75 - 100 = 50. The percent is
        // not clamped, and an axis that is not slid keeps its current value.
        float positionX = m_bSlideOnXAxis ? ((maxXBound - minXBound) * slidePercent) + minXBound : startingPosition.x;
        float positionY = m_bSlideOnYAxis ? ((maxYBound - minYBound) * slidePercent) + minYBound : startingPosition.y;

        Vector2 targetPosition = new Vector2(positionX, positionY);

        currentAnimationDuration = duration;
        currentPercentTowardsTarget = 0.0f;
        currentMovementToTarget = targetPosition - startingPosition;

        // Callbacks left from earlier calls stay attached and fire when this new slide ends.
        if(callback != null)
        {
            onSlideCompleteCallback.AddListener(callback);
        }
    }
}
