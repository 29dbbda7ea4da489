// Stand-in for the Unity engine: animation. Animator holds nothing and plays nothing; AnimationCurve
// evaluates for real (Hermite interpolation between keys from their tangents).
using System;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
        public void StopPlayback() { }
    }

    /// <summary>
    /// Only Default and PingPong exist here, unlike Unity's WrapMode, which also has Once, Loop and
    /// ClampForever; Evaluate clamps for every mode but PingPong.
    /// </summary>
    public enum WrapMode { Default = 0, PingPong = 4 }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public WrapMode preWrapMode, postWrapMode;

        public AnimationCurve() : this(new Keyframe[0]) { }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = (Keyframe[])keys.Clone();
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
                return 0f;
            Keyframe first = keys[0], last = keys[keys.Length - 1];
            float length = last.time - first.time;
            if (length > 0f && ((time < first.time && preWrapMode == WrapMode.PingPong) || (time > last.time && postWrapMode == WrapMode.PingPong)))
            {
                // Fold the time back and forth over [first, last].
                float t = (time - first.time) % (2f * length);
                if (t < 0f) t += 2f * length;
                time = first.time + (t <= length ? t : 2f * length - t);
            }
            if (time <= first.time)
                return first.value;
            if (time >= last.time)
                return last.value;

            int i = 1;
            while (keys[i].time < time)
                i++;
            Keyframe k0 = keys[i - 1], k1 = keys[i];
            float dt = k1.time - k0.time;
            float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * k0.outTangent * dt
                 + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * k1.inTangent * dt;
        }
    }
}
