// Stand-in for UnityEngine.ParticleSystem: play state and time; particles exist while it plays (non-looping: within its duration).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField]
        float m_Duration = 5f;
        [SerializeField]
        bool m_Loop = true;
        [SerializeField]
        bool m_PlayOnAwake = true;
        bool m_Playing;
        bool m_Paused;
        bool m_WasActive;
        float m_Time;

        public float duration
        {
            get { return m_Duration; }
            set { m_Duration = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        // Plays each time the object becomes active.
        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public float time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        public bool isPlaying
        {
            get { return m_Playing && !m_Paused; }
        }

        public bool isPaused
        {
            get { return m_Paused; }
        }

        public bool isStopped
        {
            get { return !m_Playing && !m_Paused; }
        }

        public int particleCount
        {
            // Gives at most one particle here; Unity counts live particles, which after Stop or
            // the end of a non-looping run fade over their lifetime rather than vanishing at once.
            get { return m_Playing && (m_Loop || m_Time < m_Duration) ? 1 : 0; }
        }

        // With the particle systems of the active children, as Unity does by default.
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                if (!p.m_Playing || p.m_Paused)
                {
                    p.m_Time = p.m_Paused ? p.m_Time : 0f;
                    p.m_Playing = true;
                    p.m_Paused = false;
                }
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                p.m_Playing = p.m_Paused = false;
                p.m_Time = 0f;
            }
        }

        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                p.m_Paused = p.m_Playing;
            }
        }

        ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        internal override void UpdateState()
        {
            bool active = m_GameObject.activeInHierarchy;
            if (active && !m_WasActive && m_PlayOnAwake)
            {
                Play(false);
            }
            else if (!active && m_WasActive)
            {
                Stop(false);
            }
            m_WasActive = active;
        }

        // Scaled time; a non-looping system stops at the end of its duration.
        internal override void EngineUpdate()
        {
            if (!m_Playing || m_Paused || !m_GameObject.activeInHierarchy)
            {
                return;
            }
            m_Time += Time.deltaTime;
            if (m_Time >= m_Duration)
            {
                if (!m_Loop)
                {
                    Stop(false);
                }
                else if (m_Duration > 0f)
                {
                    m_Time %= m_Duration;
                }
            }
        }
    }
}
