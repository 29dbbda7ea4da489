// Stand-in for the Unity engine: UnityEngine.Video. A movie ends at once: the player shows no frames,
// so the frame it is on is already the last.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public long frame => 0;
        public ulong frameCount => 0;

        public void Stop() { }
        public void SetDirectAudioVolume(ushort trackIndex, float volume) { }
    }
}
