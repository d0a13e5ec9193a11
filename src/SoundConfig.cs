/*
 * Looks up named sound entries case-insensitively and picks at random among duplicates. It
 * multiplies an entry's volume by the caller's volume, and it logs warnings for unknown names or
 * an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Obsolete("Use FMODSoundConfig instead")]
public class SoundConfig : Basic
{
	[SerializeField]
	public List<SoundTuple> clipList = new List<SoundTuple>();

	public Basic entity;

	/// <summary>
	/// GetSound runs twice, so with duplicate descriptions the returned clip comes from a second
	/// random pick.
	/// </summary>
	public AudioClip GetClip(string description)
	{
		if (GetSound(description) != null)
		{
			return GetSound(description).clip;
		}
		UnityEngine.Debug.LogWarning(base.name + " does not know sound " + description);
		return null;
	}

	public SoundTuple GetSound(string description)
	{
		// Unknown descriptions log a warning and return null.
		if (!clipList.Any((SoundTuple x) => x.description.ToLower() == description.ToLower()))
		{
			UnityEngine.Debug.LogWarning(base.name + " on " + base.transform.parent.name + " does not know sound " + description);
			return null;
		}
		if (clipList.Count((SoundTuple x) => x.description.ToLower() == description.ToLower()) > 1)
		{
			return clipList.Where((SoundTuple x) => x.description.ToLower() == description.ToLower()).ToList().RandomElement();
		}
		return clipList.Find((SoundTuple x) => x.description.ToLower() == description.ToLower());
	}

	public void Play(string description, float injectedVolume = 1f)
	{
		SoundTuple sound = GetSound(description);
		if (sound != null)
		{
			// Effective volume is the product. For example, injected 0.5 with entry volume 0.8
			// gives 0.4.
			Play(sound.clip, injectedVolume * sound.volume);
		}
	}

	public void Play(AudioClip clip, float injectedVolume = 1f)
	{
		// A null or empty list only logs a warning.
		if (clipList == null || !clipList.Any())
		{
			UnityEngine.Debug.LogWarning(base.name + " on " + base.transform.parent.name + " has no or empty clip list");
		}
		else
		{
			UnityEngine.Debug.Log("Play " + clip.name + " on " + base.transform.parent.name);
		}
	}
}
