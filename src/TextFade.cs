/*
 * Swaps a UI Text's string with a fade out and back in. Opacity follows one pass of the fade
 * curve, dropping to zero at the midpoint, where the new string is put in, and then rising again.
 * SetText starts a fade, or queues one more if the curve is past 0.5. SetTextImmediate shows the
 * string at once with no fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFade : MonoBehaviour
{
    public float animationDuration = 0.5f;
    public AnimationCurve fadeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    public string textToSet;
    public Text textObject;

    private float animationState = 1f;
    private bool queueNextTextToSet = false;

    public void Start()
    {
        if (textObject == null) textObject = GetComponent<Text>();
    }

    public void SetTextImmediate(string newText)
    {
        textToSet = newText;
        textObject.text = textToSet;
        animationState = 1f;
        textObject.color = new Color(textObject.color.r, textObject.color.g, textObject.color.b, 1f);
    }

    public void SetText(string newText)
    {
        if (textToSet == newText) return;

        textToSet = newText;

        if (animationState == 1)
        {
            animationState = 0;
        }
        else if (fadeCurve.Evaluate(animationState) > 0.5f)
        {
            queueNextTextToSet = true;
        }
    }

    private void Update()
    {
        if (animationState < 1f)
        {
            animationState += Time.deltaTime * (1f / animationDuration);

            // With the default linear curve, state 0.25 gives opacity 0.5, state 0.5 gives 0, and
            // state 1 gives 1 again.
            float opacity = 1f - Mathf.PingPong(fadeCurve.Evaluate(animationState) * 2f, 1f);

            textObject.color = new Color(textObject.color.r, textObject.color.g, textObject.color.b, opacity);

            if (animationState >= 0.5f && textObject.text != textToSet) textObject.text = textToSet;
            if (animationState >= 1f)
            {
                animationState = 1f;

                if (queueNextTextToSet)
                {
                    animationState = 0f;
                    queueNextTextToSet = false;
                }
            }
        }
    }
}
