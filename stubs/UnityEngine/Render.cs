// Stands in for the Unity engine's art, animation and sound: these keep state only, nothing is drawn.
// Animator keeps its parameters and plays no clips (the host sends animation events); AudioSource
// prints the clip it plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Font : Object { }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public class Canvas : Behaviour { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }

        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }

        public void SetTrigger(string name) { parameters[name] = true; }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        float startTime;

        void OnEnable() { Play(); }

        public void Play() { startTime = Time.time; }

        public bool IsAlive(bool withChildren) { return Time.time - startTime < duration; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public float pitch = 1;
        public bool loop;

        public bool isPlaying { get; private set; }

        /// <summary>The clips are blank placeholders of no length: only a looping one keeps playing.</summary>
        public void Play()
        {
            isPlaying = loop;
            if (clip != null) Console.WriteLine("[sound] " + clip.name);
        }

        public void Stop() { isPlaying = false; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}
