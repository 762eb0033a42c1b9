using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Serializable so Unity can show and save it in Inspector lists.
/// </summary>
[System.Serializable]
public class SoundClip
{
    public string name;
    public AudioClip clip;
    public AudioMixerGroup mixerGroup;
}
