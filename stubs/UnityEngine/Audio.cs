// Stand-in for UnityEngine.AudioSource and AudioClip: playback state and position, kept without sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        float m_Length;

        /// <summary>
        /// The channels and stream arguments are ignored and only the length is kept, while Unity's
        /// clip also reports its samples, channels and frequency.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }

        // In seconds.
        public float length
        {
            get { return m_Length; }
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField]
        AudioClip m_Clip;
        [SerializeField]
        float m_Volume = 1f;
        [SerializeField]
        bool m_Loop;
        bool m_Playing;
        bool m_Paused;
        float m_Time;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        // Position in the clip, in seconds.
        public float time
        {
            get { return m_Time; }
            set { m_Time = ReferenceEquals(m_Clip, null) ? 0f : Mathf.Clamp(value, 0f, m_Clip.length); }
        }

        public bool isPlaying
        {
            get { return m_Playing && !m_Paused; }
        }

        // From the start; nothing when disabled, inactive or without a clip.
        public void Play()
        {
            // Unity also logs a warning when a disabled source is played; this stub returns
            // silently.
            if (isActiveAndEnabled && !ReferenceEquals(m_Clip, null))
            {
                m_Playing = true;
                m_Paused = false;
                m_Time = 0f;
            }
        }

        public void Stop()
        {
            m_Playing = m_Paused = false;
            m_Time = 0f;
        }

        public void Pause()
        {
            m_Paused = m_Playing;
        }

        public void UnPause()
        {
            m_Paused = false;
        }

        internal override void UpdateState()
        {
            if (!isActiveAndEnabled)
            {
                Stop();
            }
        }

        // Sound goes on in real time, whatever the time scale; at the end of the clip it loops or stops.
        internal override void EngineUpdate()
        {
            if (!m_Playing || m_Paused)
            {
                return;
            }
            m_Time += EngineHost.Step;
            float length = ReferenceEquals(m_Clip, null) ? 0f : m_Clip.length;
            if (m_Time >= length)
            {
                if (m_Loop)
                {
                    m_Time = length > 0f ? m_Time % length : 0f;
                }
                else
                {
                    Stop();
                }
            }
        }
    }
}
