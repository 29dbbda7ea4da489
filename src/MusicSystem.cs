/*
 * Plays background music from typed clip sets and cross-fades between tracks using two audio
 * sources in turn. PlayMusic picks a random clip for the requested type, flips which source is
 * active, and starts that source at zero volume. Each Update then raises the active source's raw
 * volume and lowers the other's by deltaTime / TransitionTime. VolumeUpdate scales both raw values
 * by the global volume. All state lives on the singleton instance and is reached through static
 * properties, so the static methods need that instance to exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MusicClipSet
{
	public MusicTrackType Type;
	public List<AudioClip> Clips = new List<AudioClip>(2);
}

public class MusicSystem : Singleton<MusicSystem>
{
	[Range(0f, 1f)]
	[SerializeField] private float _Global_Volume;

	[SerializeField] private float _TransitionTime = 1f;

	[SerializeField] private List<MusicClipSet> _MusicClipSetList;

	//We use a Ping Pong approach so that we can easily play between two tracks without having to rebuild the source.
	[SerializeField] private bool _isSourceOrderAB;
	[SerializeField] private AudioSource _Music_Source_A;
	[SerializeField] private AudioSource _Music_Source_B;
	/// <summary>
	/// Fade level of each source before the global volume is applied, kept in 0..1 by the clamps in
	/// Update.
	/// </summary>
	[SerializeField] private float _Raw_Music_Volume_A;
	[SerializeField] private float _Raw_Music_Volume_B;

	public static float Global_Volume { get { return Instance._Global_Volume; } set { Instance._Global_Volume = value; } }
	public static List<MusicClipSet> MusicClipSetList { get { return Instance._MusicClipSetList; } set { Instance._MusicClipSetList = value; } }
	public static bool isSourceOrderAB { get { return Instance._isSourceOrderAB; } set { Instance._isSourceOrderAB = value; } }
	public static AudioSource Music_Source_A { get { return Instance._Music_Source_A; } set { Instance._Music_Source_A = value; } }
	public static AudioSource Music_Source_B { get { return Instance._Music_Source_B; } set { Instance._Music_Source_B = value; } }
	public static float Raw_Music_Volume_A { get { return Instance._Raw_Music_Volume_A; } set { Instance._Raw_Music_Volume_A = value; } }
	public static float Raw_Music_Volume_B { get { return Instance._Raw_Music_Volume_B; } set { Instance._Raw_Music_Volume_B = value; } }
	public static float TransitionTime { get { return Instance._TransitionTime; } set { Instance._TransitionTime = value; } }

	private float MixDelta;
	private static MusicTrackType _Current_Track;

	public void Update()
	{
		if (isSourceOrderAB)
		{
			// Once the active source reaches full volume the fade does no more work, except in the
			// editor, where the step and VolumeUpdate run every frame.
			if (Raw_Music_Volume_A < 1f || Application.isEditor)
			{
				// With TransitionTime 2 and a 0.02 s frame, each frame moves 0.01, so a full swap
				// takes 100 frames. With a TransitionTime of 0 and a positive frame time, the step
				// is infinite and the clamps finish the fade at once.
				MixDelta = Time.deltaTime * (1f / TransitionTime);
				Raw_Music_Volume_A = Mathf.Clamp01(Raw_Music_Volume_A + MixDelta);
				Raw_Music_Volume_B = Mathf.Clamp01(Raw_Music_Volume_B - MixDelta);
				VolumeUpdate();
			}
		}
		else
		{
			if (Raw_Music_Volume_B < 1f || Application.isEditor)
			{
				MixDelta = Time.deltaTime * (1f / TransitionTime);
				Raw_Music_Volume_A = Mathf.Clamp01(Raw_Music_Volume_A - MixDelta);
				Raw_Music_Volume_B = Mathf.Clamp01(Raw_Music_Volume_B + MixDelta);
				VolumeUpdate();
			}
		}
	}

	public static void SetGlobalVolume(float value)
	{
		value = Mathf.Clamp01(value);
		Global_Volume = value;
		VolumeUpdate();
	}

	public static void VolumeUpdate()
	{
		if (Music_Source_A != null)
			Music_Source_A.volume = Mathf.Clamp01(Raw_Music_Volume_A * Global_Volume * 0.8f);

		if (Music_Source_B != null)
			Music_Source_B.volume = Mathf.Clamp01(Raw_Music_Volume_B * Global_Volume * 0.8f);
	}

	public static void PlayMusic(MusicTrackType trackType, float transitionTime)
	{
		TransitionTime = transitionTime;
		AudioClip chosenClip = null;
		// Only the first clip set with a matching type is used.
		foreach (MusicClipSet clipSet in MusicClipSetList)
		{
			if (clipSet.Type == trackType)
			{
				chosenClip = Helpers.ChooseRandomObjectFromList<AudioClip>(clipSet.Clips);
				_Current_Track = trackType;
				break;
			}
		}

		// On a missing clip the sources are left alone, so the current music keeps playing and the
		// fade is unchanged.
		if (chosenClip == null)
		{
			UnityEngine.Debug.Log("Missing Clip of type:" + trackType.ToString());
			return;
		}

		// Flipping the order makes the idle source the active one, which Update then fades in from
		// zero while it fades the previous one out.
		isSourceOrderAB = !isSourceOrderAB;

		if (isSourceOrderAB)
		{
			Raw_Music_Volume_A = 0f;
			// The volume is zeroed before Play so the new clip starts silent, instead of at the
			// level it was left at.
			Music_Source_A.volume = Raw_Music_Volume_A;
			Music_Source_A.clip = chosenClip;
			Music_Source_A.Play();
		}
		else
		{
			Raw_Music_Volume_B = 0f;
			Music_Source_B.volume = Raw_Music_Volume_B;
			Music_Source_B.clip = chosenClip;
			Music_Source_B.Play();
		}
	}

	public static MusicTrackType GetCurrentTrack()
	{
		return _Current_Track;
	}
}
