/*
 * Drives the color of a contested-state reveal. For a set number of cycles it emits a randomly
 * jittered color that brightens over time, then it fades from bright white to the winner's color.
 * Start derives the total length from the cycle and reveal constants and turns the reveal into
 * fractions of the normalized 0..1 time that AnimUpdate receives. Each frame the color is sent out
 * through OnColorUpdate together with the user data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/**
Our components to do animations need to expose a delegate for when they're finished that accepts a UserData object, ex:

delegate Foo(object userData)
**/

// --------------------------- [Winner Phase Color Fade] -------------------------

public class ResolveContestedState : AnimationBase
{
    public delegate void ColorUpdatedDelegate(Color c, object userData);
    public event ColorUpdatedDelegate OnColorUpdate;

    private float m_timeBetweenCycles;
    private float m_timeForReveal;
    private float m_timeAtReveal;
    private const float QUARTER = 0.25f;

    private Color winningColor = Color.white;
    public int m_winner;

    void Start()
    {
        m_speed = (Constants.CONTESTED_ANIM_CYCLES * Constants.CONTESTED_ANIM_CYCLE_LENGHT) + Constants.CONTESTED_ANIM_REVEAL_LENGTH;

        m_timeForReveal = Constants.CONTESTED_ANIM_REVEAL_LENGTH / m_speed;
        // Example: 3 cycles of 0.5 s plus a 1 s reveal gives m_speed 2.5, a reveal start at 0.6
        // and a reveal width of 0.4.
        m_timeAtReveal = (m_speed - Constants.CONTESTED_ANIM_REVEAL_LENGTH) / m_speed;

        m_timeBetweenCycles = m_timeAtReveal / Constants.CONTESTED_ANIM_CYCLES;

        // Winner 0 gets the first color; any other value gets the second.
        winningColor = (m_winner == 0) ? Constants.STATE_COLORS_ZOOMED_IN[3]: Constants.STATE_COLORS_ZOOMED_IN[5];
    }

    public void SetWinner(int winner)
    {
        m_winner = winner;
        winningColor = (m_winner == 0) ? Constants.STATE_COLORS_ZOOMED_IN[3]: Constants.STATE_COLORS_ZOOMED_IN[5];
    }

    protected override void AnimUpdate(float curTime)
    {
        Color outputColor = Color.white;

        if (curTime < m_timeAtReveal)
        {
            outputColor = new Color32(255, 30, 204, 255);
            outputColor.r *= UnityEngine.Random.Range(0.8f, 1.2f);
            outputColor.g *= UnityEngine.Random.Range(0.8f, 1.2f);
            outputColor.b *= UnityEngine.Random.Range(0.8f, 1.2f);
            // Brightness grows with time: at curTime 0.5 the jittered color is scaled by 6.
            outputColor *= 1f + (curTime * 10);
        }
        else
        {
            // revealState runs from 0 at the reveal start to 1 at the end, and Color.Lerp clamps
            // it.
            float revealState = (curTime - m_timeAtReveal) / m_timeForReveal;

            outputColor = Color.Lerp(Color.white * 4f, winningColor, revealState);
        }

        if (OnColorUpdate != null)
            OnColorUpdate(outputColor, m_userData);
    }
}
