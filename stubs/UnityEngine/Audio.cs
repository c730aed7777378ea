// Stand-in for Unity's audio: sources keep their settings and play silently, for as long as the clip would last in real time.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0; }
        }

        private AudioClip()
        {
        }

        // A silent clip of lengthSamples samples at frequency per second.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            return clip;
        }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    // Audio runs in real time (Time.unscaledTime), unaffected by Time.timeScale. A source that does not loop stops by itself
    // once the rest of its clip has played at its pitch; isPlaying and time work that out when read.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;

        private bool playing;
        private float startTime;
        private float startOffset;
        private float m_Time;

        public bool isPlaying
        {
            get
            {
                CheckEnded();
                return playing;
            }
        }

        // The playback position in the clip, in seconds; setting it while playing seeks, before Play sets where Play starts.
        public float time
        {
            get
            {
                CheckEnded();
                if (!playing)
                {
                    return m_Time;
                }
                float t = startOffset + (Time.unscaledTime - startTime) * Mathf.Abs(pitch);
                if (loop && clip.length > 0)
                {
                    t = t % clip.length;
                }
                return t;
            }
            set
            {
                m_Time = value;
                if (playing)
                {
                    startOffset = value;
                    startTime = Time.unscaledTime;
                }
            }
        }

        // Starts the clip from the position set on time, or over from the start if it was already playing.
        public void Play()
        {
            CheckEnded();
            if (clip == null)
            {
                return;
            }
            startOffset = playing || m_Time >= clip.length ? 0 : m_Time;
            startTime = Time.unscaledTime;
            playing = true;
        }

        public void Stop()
        {
            playing = false;
            m_Time = 0;
        }

        private void OnEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            Stop();
        }

        private void CheckEnded()
        {
            if (!playing || loop || pitch == 0 || clip == null)
            {
                return;
            }
            if (Time.unscaledTime >= startTime + (clip.length - startOffset) / Mathf.Abs(pitch))
            {
                playing = false;
                m_Time = 0;
            }
        }
    }
}
