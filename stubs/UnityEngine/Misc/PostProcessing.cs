// Stand-in for Unity's post-processing stack (UnityEngine.Rendering.PostProcessing). Plain value
// holders: nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;
    }

    public sealed class FloatParameter : ParameterOverride<float> { }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
    }

    public sealed class DepthOfField : PostProcessEffectSettings
    {
        public FloatParameter focusDistance = new FloatParameter();
        public FloatParameter aperture = new FloatParameter();
        public FloatParameter focalLength = new FloatParameter();
    }

    public sealed class MotionBlur : PostProcessEffectSettings { }

    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        // The settings of that kind the profile holds, or null.
        public T GetSetting<T>() where T : PostProcessEffectSettings => settings.OfType<T>().FirstOrDefault();
    }

    /// <summary>
    /// In this stub profile is a plain field; in Unity reading profile gives the volume its own
    /// copy of sharedProfile, which this stub lacks.
    /// </summary>
    public sealed class PostProcessVolume : MonoBehaviour
    {
        // A blank profile holds no settings.
        public PostProcessProfile profile = new PostProcessProfile();
        public float weight = 1f;
    }

    public sealed class PostProcessLayer : MonoBehaviour
    {
        public enum Antialiasing { None, FastApproximateAntialiasing }

        public Antialiasing antialiasingMode;
    }
}
