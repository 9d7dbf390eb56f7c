// Stand-in for UnityEngine.AnimationCurve and Keyframe: Hermite curve through keys, clamped outside them.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] m_Keys;

        public AnimationCurve() : this(new Keyframe[0])
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        // Kept sorted by time; read and written as copies, as in Unity.
        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Keys.Clone(); }
            set { m_Keys = (Keyframe[])value.Clone(); Array.Sort(m_Keys, (p, q) => p.time.CompareTo(q.time)); }
        }

        public int length { get { return m_Keys.Length; } }

        public float Evaluate(float time)
        {
            int n = m_Keys.Length;
            if (n == 0)
            {
                return 0f;
            }
            // Before the first key and after the last, the value is always clamped; this stub has
            // no preWrapMode or postWrapMode, unlike Unity, where a curve can be set to loop or
            // ping-pong outside its keys.
            if (time <= m_Keys[0].time)
            {
                return m_Keys[0].value;
            }
            if (time >= m_Keys[n - 1].time)
            {
                return m_Keys[n - 1].value;
            }
            int i = 1;
            while (m_Keys[i].time < time)
            {
                i++;
            }
            Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float dt = k1.time - k0.time, s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * k0.outTangent * dt
                + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * k1.inTangent * dt;
        }
    }
}
