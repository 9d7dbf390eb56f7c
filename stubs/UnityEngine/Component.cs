// Stand-in for UnityEngine.Component and Behaviour: parts of a GameObject, with Unity 4's shortcuts; a Behaviour can be disabled.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public Rigidbody rigidbody
        {
            get { return m_GameObject.rigidbody; }
        }

        public Collider collider
        {
            get { return m_GameObject.collider; }
        }

        public Renderer renderer
        {
            get { return m_GameObject.renderer; }
        }

        public ParticleSystem particleSystem
        {
            get { return m_GameObject.particleSystem; }
        }

        public void SendMessage(string methodName)
        {
            m_GameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            m_GameObject.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            m_GameObject.SendMessage(methodName, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            m_GameObject.SendMessage(methodName, value, options);
        }

        // Follows the object becoming active or inactive (and the component enabled or not).
        internal virtual void UpdateState()
        {
        }

        // Once per frame, after Update's coroutines and invokes.
        internal virtual void EngineUpdate()
        {
        }
    }

    public class Behaviour : Component
    {
        // Stored inverted so that a component created without running its constructor starts enabled.
        [SerializeField]
        bool m_Disabled;

        public bool enabled
        {
            get { return !m_Disabled; }
            set
            {
                if (m_Disabled == value)
                {
                    m_Disabled = !value;
                    Runtime.RefreshComponent(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return !m_Disabled && !destroyed && m_GameObject.activeInHierarchy; }
        }
    }
}
