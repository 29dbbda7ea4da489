/*
 * Plays a configured sound through SoundSystem at this object's AudioSource, optionally when the
 * object starts. RequireComponent guarantees that an AudioSource exists, so Start can fall back to
 * GetComponent when the field is unassigned.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Audio3D : MonoBehaviour
{
    public AudioSource AudioSource;

    public SoundFxType SoundFxType;

    public bool PlayOnStart = true;

    public bool UseAudioSourceDefaults = true;

    public Audio3D()
    {
    }

    public void PlaySound()
    {
        // Without a source the sound is skipped and only a log message names the object.
        if (this.AudioSource != null)
        {
            SoundSystem.PlaySound3D(this.SoundFxType, this.AudioSource);
            return;
        }
        Debug.Log(string.Concat("Missing Audio Source on ", base.gameObject.name));
    }

    /// <summary>
    /// Finds the AudioSource when none is assigned and applies the defaults before the start
    /// sound plays.
    /// </summary>
    private void Start()
    {
        if (this.AudioSource == null)
        {
            this.AudioSource = base.GetComponent<AudioSource>();
        }
        if (this.UseAudioSourceDefaults)
        {
            // These settings replace whatever values the AudioSource had in the inspector.
            this.AudioSource.minDistance = SoundSystem.MinDistance;
            this.AudioSource.maxDistance = SoundSystem.MaxDistance;
            this.AudioSource.spatialBlend = SoundSystem.SpatialBlend;
            this.AudioSource.dopplerLevel = SoundSystem.DopplarLevel;
        }
        if (this.PlayOnStart)
        {
            this.PlaySound();
        }
    }
}
