/*
 * Looks up a named SoundClip and plays it, optionally at a random pitch, on an idle AudioSource on
 * its own GameObject. The object survives scene loads. PlayClip and PlayClipPitch both go through
 * Play, which adds a new source only when all existing ones are busy.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects by name; a sound still playing is not cut by the next one.
/// </summary>
public class SFXManager : MonoBehaviour
{
	private static SFXManager _instance;

	public static SFXManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("SFXManager");
				_instance = go.AddComponent<SFXManager>();
			}
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	public List<SoundClip> clips = new List<SoundClip>();

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void PlayClip(string name)
	{
		Play(name, 1f);
	}

	public void PlayClipPitch(string name, float pitchMin, float pitchMax)
	{
		// Random.Range with floats can return either end, so 0.9 and 1.1 give pitches from 0.9 to
		// 1.1.
		Play(name, Random.Range(pitchMin, pitchMax));
	}

	private void Play(string name, float pitch)
	{
		SoundClip sound = clips.Find(c => c.name == name);
		if (sound == null)
		{
			Debug.LogWarning("No sound named " + name);
			return;
		}
		AudioSource source = null;
		// The last idle source found wins; with two sources busy, a third call adds a third, which
		// stays for reuse.
		foreach (AudioSource s in GetComponents<AudioSource>())
		{
			if (!s.isPlaying)
			{
				source = s;
			}
		}
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
		}
		source.clip = sound.clip;
		source.outputAudioMixerGroup = sound.mixerGroup;
		source.pitch = pitch;
		source.Play();
	}
}
