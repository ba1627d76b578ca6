// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio): audio sources, clips and the mixer.
// Nothing is heard. A source remembers what it plays; a clip that does not loop ends once its
// length has run (at the source's pitch).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;

        public AudioClip() { }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public float spatialBlend;

        bool playing;
        bool paused;
        float startedAt;

        public bool isPlaying
        {
            get
            {
                if (!playing || paused) return false;
                if (loop || clip == null || pitch <= 0f) return true;
                return (Time.unscaledTime - startedAt) * pitch < clip.length;
            }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            paused = playing;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }
    }
}
