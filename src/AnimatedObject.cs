/*
 * Animates a GameObject between a start pose and an end pose as its enabled flag is toggled. It
 * can drive any mix of color, world position, local scale, rotation and emission from one shared
 * progress value. Start records the starting transform and material values. Each Update then moves
 * that progress toward 1 while isEnabled is set, or toward 0 while it is cleared, over
 * animationDuration seconds. Each channel maps the progress through its own AnimationCurve and is
 * applied only when its ShouldAnimateType allows it for the current direction.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedObject : MonoBehaviour
{
    /// <summary>
    /// Seconds for one full pass from 0 to 1 or back; e.g. 0.25 with 0.05 s frames moves progress
    /// 0.2 per frame, so a pass takes five frames.
    /// </summary>
    public float animationDuration = 0.25f;

    public bool isEnabled;

    [Header("Animate Color")]
    public ShouldAnimateType shouldAnimateColor = ShouldAnimateType.Ignore; 
    public AnimationCurve colorCurve = Constants.EASING_CURVE;
    public Color startColor, endColor;
    public bool affectSpriteColor;
    public bool affectMaterialColor;
    public bool useMaterialColorAsStartColor;
    private Image uiImage;
    private Material material;

    [Header("Animate Position")]
    public ShouldAnimateType shouldAnimatePosition = ShouldAnimateType.Ignore;
    public AnimationCurve movementCurve = Constants.EASING_CURVE;
    public Vector3 positionOffset;
    private Vector3 startPosition;

    [Header("Animate Scale")]
    public ShouldAnimateType shouldAnimateScale = ShouldAnimateType.Ignore;
    public AnimationCurve scaleCurve = Constants.EASING_CURVE;
    public Vector3 scaleChange;
    private Vector3 startScale;

    [Header("Animate Rotation")]
    public ShouldAnimateType shouldAnimateRotation = ShouldAnimateType.Ignore;
    public AnimationCurve rotationCurve = Constants.EASING_CURVE;
    public float xRotation, yRotation, zRotation;
    private Quaternion startRotation;

    [Header("Emission")]
    public ShouldAnimateType shouldAnimateEmission = ShouldAnimateType.Ignore;
    public string emissionColorProperty = "_EmissionColor";
    [ColorUsage(true, true)]
    public Color emissionColor;
    public Color startEmissionColor;
    public AnimationCurve emissionCurve = Constants.EASING_CURVE;

    /// <summary>
    /// Progress in 0..1 read by every channel: 0 is the start pose, 1 the end pose.
    /// </summary>
    private float animationState;

    //--------------------------------------------------------------------------------

    private void Start()
    {
        animationState = 0;

        // These starting values are captured once, so every later channel update measures from
        // where the object stood at Start.
        startPosition = transform.position;
        startScale = transform.localScale;
        startRotation = transform.rotation;

        uiImage = GetComponent<Image>();

        var renderer = GetComponent<Renderer>();
        // Renderer.material gives this renderer its own material instance, so color and emission
        // changes do not reach other objects that share the material.
        if(renderer != null) material = renderer.material;

        if (useMaterialColorAsStartColor && material != null) startColor = material.GetColor("_Color");
        if (material != null && emissionColorProperty != "") startEmissionColor = material.GetColor(emissionColorProperty);

        // An object that is enabled at Start jumps straight to the end pose instead of animating
        // in.
        if (isEnabled) animationState = 1;

        Update();
    }

    //--------------------------------------------------------------------------------

    private void Update()
    {
        if(isEnabled)
        {
            if (animationState >= 1f)
            {
                animationState = 1;
            }
            else
            {
                // Min caps one step at a full pass, so a long frame cannot move progress by more
                // than 1.
                animationState += Mathf.Min(1f, Time.deltaTime * (1f / animationDuration));
            }
        }
        else
        {
            if(animationState <= 0f)
            {
                animationState = 0;
            }
            else
            {
                animationState -= Mathf.Max(0f, Time.deltaTime * (1f / animationDuration));
            }
        }

        if (ShouldAnimate(shouldAnimateColor)) UpdateColor(animationState);
        if (ShouldAnimate(shouldAnimatePosition)) UpdatePosition(animationState);
        if (ShouldAnimate(shouldAnimateScale)) UpdateScale(animationState);
        if (ShouldAnimate(shouldAnimateRotation)) UpdateRotation(animationState);
        if (ShouldAnimate(shouldAnimateEmission)) UpdateEmission(animationState);
    }

    //--------------------------------------------------------------------------------

    public void Enable() 
    { 
        isEnabled = true;
    }

    //--------------------------------------------------------------------------------

    public void Disable() 
    { 
        isEnabled = false;
    }

    // ---------------------------------------

    private bool ShouldAnimate(ShouldAnimateType type)
    {
        if (type == ShouldAnimateType.Ignore) return false;
        if (type == ShouldAnimateType.AnimateBoth) return true;
        // A one-direction channel moves only during that transition and otherwise stays wherever
        // it was last set.
        if (type == ShouldAnimateType.AnimateOnlyDisable && !isEnabled) return true;
        if (type == ShouldAnimateType.AnimateOnlyEnable && isEnabled) return true;

        return false;
    }

    //--------------------------------------------------------------------------------

    private void UpdateColor(float animationState)
    {
        var newColor = Color.Lerp(startColor, endColor, colorCurve.Evaluate(animationState));

        if (affectMaterialColor && material != null) material.SetColor("_Color", newColor);
        if (affectSpriteColor && uiImage != null) uiImage.color = newColor;
    }

    //--------------------------------------------------------------------------------

    private void UpdatePosition(float animationState)
    {
        // The offset is scaled by the curve value directly, so a curve rising above 1 carries the
        // object past the offset; the Lerp-based channels clamp the curve value to 0..1.
        var newPosition = startPosition + (positionOffset * movementCurve.Evaluate(animationState));

        transform.position = newPosition;
    }

    //--------------------------------------------------------------------------------

    private void UpdateScale(float animationState)
    {
        // scaleChange multiplies each axis: start (2,2,2) with change (1.5,1,1) targets (3,2,2),
        // and halfway gives (2.5,2,2). A zero component shrinks that axis to nothing.
        var newScale = Vector3.Scale(startScale, scaleChange);
        var animatedScale = Vector3.Lerp(startScale, newScale, scaleCurve.Evaluate(animationState));

        transform.localScale = animatedScale;
    }

    //--------------------------------------------------------------------------------

    private void UpdateRotation(float animationState)
    {
        // The euler offset is applied in the object's own starting frame, on top of startRotation.
        var newRotation = startRotation * Quaternion.Euler(xRotation, yRotation, zRotation);
        var animatedRotation = Quaternion.Lerp(startRotation, newRotation, rotationCurve.Evaluate(animationState));

        transform.rotation = animatedRotation;
    }

    //--------------------------------------------------------------------------------

    private void UpdateEmission(float animationState)
    {
        var newEmission = Color.Lerp(startEmissionColor, emissionColor, emissionCurve.Evaluate(animationState));

        material.SetVector("_EmissionColor", newEmission);
    }



    //--------------------------------------------------------------------------------

    public enum ShouldAnimateType
    {
        /// <summary>
        /// AnimateBoth follows both transitions, while the two Only values follow just one of them;
        /// see ShouldAnimate.
        /// </summary>
        AnimateBoth,
        AnimateOnlyEnable,
        AnimateOnlyDisable,
        Ignore
    }
}
