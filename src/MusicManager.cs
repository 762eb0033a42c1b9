/*
 * Keeps one looping AudioSource that survives scene loads and swaps its clip by name from the
 * clips list, routing each clip to its own mixer group.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one music clip at a time, looping.
/// </summary>
public class MusicManager : MonoBehaviour
{
	private static MusicManager _instance;

	public static MusicManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("MusicManager");
				_instance = go.AddComponent<MusicManager>();
			}
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	public List<SoundClip> clips = new List<SoundClip>();

	private AudioSource source;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
		source = gameObject.AddComponent<AudioSource>();
		source.loop = true;
	}

	public void PlayMusicClip(string name)
	{
		// Find returns the first entry with that name, so a later duplicate never plays; an
		// unknown name logs a warning and leaves the current music playing.
		SoundClip music = clips.Find(c => c.name == name);
		if (music == null)
		{
			Debug.LogWarning("No music named " + name);
			return;
		}
		source.clip = music.clip;
		source.outputAudioMixerGroup = music.mixerGroup;
		// Play starts the clip from the beginning, even when the same clip is asked for again.
		source.Play();
	}
}
