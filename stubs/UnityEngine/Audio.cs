// Stand-in for the Unity engine: audio clips, sources, listener and mixer. Plays no sound; a source
// counts as playing for its clip's length in real time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool playOnAwake;
        bool started, looping;
        float startTime;

        // Looping turned off mid-play lets the current round of the clip finish, as the engine does.
        public bool loop
        {
            get { return looping; }
            set
            {
                float now = Time.realtimeSinceStartup;
                if (looping && !value && started && clip != null && clip.length > 0 && now > startTime)
                    startTime += (float)System.Math.Floor((now - startTime) / clip.length) * clip.length;
                looping = value;
            }
        }

        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay) { started = true; startTime = Time.realtimeSinceStartup + delay; }
        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { started = false; }

        public bool isPlaying
        {
            get
            {
                float now = Time.realtimeSinceStartup;
                return started && isActiveAndEnabled && clip != null && now >= startTime && (loop || now < startTime + clip.length);
            }
        }
    }

    public class AudioListener : Behaviour { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
