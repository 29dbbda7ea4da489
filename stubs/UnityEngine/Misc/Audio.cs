// Stand-in for the Unity engine: audio (AudioSource, AudioClip, UnityEngine.Audio). Plain holders:
// nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public float spatialBlend;
        public float dopplerLevel = 1f;

        public void Play() { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}

namespace UnityEngine.Audio
{
    // Imported by InterviewSetController; nothing of it is called.
    public class AudioMixer : Object { }
}
