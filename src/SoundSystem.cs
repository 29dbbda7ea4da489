/*
 * Plays sound effects chosen by type from inspector-configured clip sets. Sound goes either
 * through one shared 2D source or through a source passed in by the caller for positional sound.
 * Each call scans the set list, picks a random clip from the first set of that type, and plays it
 * as a one-shot at the global volume times the set's VolumeBoost. When no set matches, it logs a
 * message instead. Settings live on the singleton and are reached through static properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SoundClipSet
{
	public SoundFxType Type;
	public List<AudioClip> Clips;
	public float VolumeBoost = 1f;
}

public class SoundSystem : Singleton<SoundSystem>
{
	[Range(0f, 1f)]
	[SerializeField] private float _Global_Volume;
	[SerializeField] private List<SoundClipSet> _SoundClipSetList;
	[SerializeField] private AudioSource _Source2D;

	[SerializeField] private float _MinDistance = 300;
	[SerializeField] private float _MaxDistance = 2000;
	[Range(0f, 1f)]
	[SerializeField] private float _SpatialBlend = 0.8f;
	[Range(0f, 1f)]
	[SerializeField] private float _DopplarLevel;

	public static float Global_Volume { get { return Instance._Global_Volume; } set { Instance._Global_Volume = value; } }
	public static List<SoundClipSet> SoundClipSetList { get { return Instance._SoundClipSetList; } set { Instance._SoundClipSetList = value; } }
	public static AudioSource Listener2D { get { return Instance._Source2D; } set { Instance._Source2D = value; } }

	/// <summary>
	/// These setters keep MinDistance below MaxDistance: with a max of 2000, setting min to 2500
	/// stores 1999, and a max at or under min becomes min + 1.
	/// </summary>
	public static float MinDistance { get { return Instance._MinDistance; } set { if (value >= Instance._MaxDistance) { value = Instance._MaxDistance - 1f; } Instance._MinDistance = value; } }
	public static float MaxDistance { get { return Instance._MaxDistance; } set { if (value <= Instance._MinDistance) { value = Instance._MinDistance + 1f; } Instance._MaxDistance = value; } }
	public static float SpatialBlend { get { return Instance._SpatialBlend; } set { Instance._SpatialBlend = Mathf.Clamp01(value); } }
	public static float DopplarLevel { get { return Instance._DopplarLevel; } set { Instance._DopplarLevel = Mathf.Clamp01(value); } }

	public static void SetGlobalVolume(float value)
	{
		value = Mathf.Clamp01(value);
		Global_Volume = value;
		VolumeUpdate();
	}

	public static void VolumeUpdate()
	{
		Listener2D.volume = Global_Volume;
	}

	public static void PlaySound(SoundFxType fxType)
	{
		foreach (SoundClipSet set in SoundClipSetList)
		{
			if (set.Type == fxType)
			{
				var chosenClip = Helpers.ChooseRandomObjectFromList<AudioClip>(set.Clips);
				// VolumeBoost multiplies the global volume per set; e.g. global 0.5 with boost 1.5
				// gives a volume scale of 0.75.
				Listener2D.PlayOneShot(chosenClip, Global_Volume * set.VolumeBoost);
				return;
			}
		}
		UnityEngine.Debug.Log("Missing Clip of type:" + fxType.ToString());
	}

	public static void PlaySound3D(SoundFxType fxType, AudioSource source3D)
	{
		foreach (SoundClipSet set in SoundClipSetList)
		{
			if (set.Type == fxType)
			{
				var chosenClip = Helpers.ChooseRandomObjectFromList<AudioClip>(set.Clips);
				// The caller's source is used, so its position and its own 3D settings shape the
				// sound.
				source3D.PlayOneShot(chosenClip, Global_Volume * set.VolumeBoost);
				return;
			}
		}
		UnityEngine.Debug.Log("Missing Clip of type:" + fxType.ToString());
	}
}
