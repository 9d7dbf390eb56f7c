// Stand-in for UnityEngine.Animator and AnimationState: parameters, and the clip events the host gives each trigger.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [Serializable]
        class ClipEvent
        {
            public string trigger;
            public float delay;
            public string method;
            public bool hasInt;
            public int intArg;
        }

        // Serialized, so the events survive Instantiate.
        [SerializeField]
        List<ClipEvent> m_ClipEvents = new List<ClipEvent>();
        readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        List<ClipEvent> m_Pending;
        float m_Elapsed;

        // Host side: the clip played on that trigger calls the method (with the int, if given) that many seconds in.
        public void AddClipEvent(string trigger, float delay, string method, int? intArg = null)
        {
            m_ClipEvents.Add(new ClipEvent { trigger = trigger, delay = delay, method = method, hasInt = intArg.HasValue, intArg = intArg ?? 0 });
        }

        // Plays the trigger's clip: its events replace those still pending.
        public void SetTrigger(string name)
        {
            m_Pending = m_ClipEvents.FindAll(e => e.trigger == name);
            m_Pending.Sort((x, y) => x.delay.CompareTo(y.delay));
            m_Elapsed = 0f;
        }

        // Parameters only steer the clips' blending, which is art: they are kept, nothing reads them.
        public void SetFloat(string name, float value)
        {
            m_Parameters[name] = value;
        }

        // A bool turning true leads to its state: that name's clip plays, as on SetTrigger.
        public void SetBool(string name, bool value)
        {
            object old;
            if (value && !(m_Parameters.TryGetValue(name, out old) && (bool)old))
            {
                SetTrigger(name);
            }
            m_Parameters[name] = value;
        }

        // Deactivating the object resets the animator: pending events are dropped. Disabling only pauses them.
        internal override void UpdateState()
        {
            if (!m_GameObject.activeInHierarchy)
            {
                m_Pending = null;
            }
        }

        // Due events are sent to this object with SendMessage, in scaled time, while enabled.
        internal override void EngineUpdate()
        {
            if (m_Pending == null || m_Pending.Count == 0 || !isActiveAndEnabled)
            {
                return;
            }
            m_Elapsed += Time.deltaTime;
            List<ClipEvent> pending = m_Pending;
            while (ReferenceEquals(pending, m_Pending) && pending.Count > 0 && pending[0].delay <= m_Elapsed + 1e-5f)
            {
                ClipEvent e = pending[0];
                pending.RemoveAt(0);
                if (e.hasInt)
                {
                    m_GameObject.SendMessage(e.method, e.intArg);
                }
                else
                {
                    m_GameObject.SendMessage(e.method);
                }
            }
        }
    }

    // Unity's playback state of a legacy animation clip; nothing plays here, its speed is kept.
    public sealed class AnimationState
    {
        public float speed = 1f;
    }
}
