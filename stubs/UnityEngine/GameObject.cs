// Stand-in for UnityEngine.GameObject: an object of the scene holding components, active or not, with a tag and a layer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfRaw = true;
        internal bool isAsset;
        internal bool keepOnLoad;
        internal bool dying;
        readonly Transform m_Transform;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Runtime.gameObjects.Add(this);
            m_Transform = new Transform();
            Attach(m_Transform);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
            Runtime.Register(c);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is accepted here, while Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored here, while Unity throws when the tag is not among the
            // project's defined tags.
            set { m_Tag = value; }
        }

        public bool CompareTag(string tag)
        {
            // A plain string comparison, so an undefined tag just gives false, while Unity also
            // logs an error for it.
            return m_Tag == tag;
        }

        public bool activeSelf
        {
            get { return activeSelfRaw; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.parentRaw)
                {
                    if (!t.gameObject.activeSelfRaw)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfRaw != value)
            {
                activeSelfRaw = value;
                Runtime.Refresh(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Awake and OnEnable run at once when the object is active, as in Unity.
        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Cloner.NewInstance(componentType);
            Attach(c);
            Runtime.RefreshComponent(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        // Depth first, this object first; objects inactive in the hierarchy are skipped unless asked for.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public ParticleSystem particleSystem
        {
            get { return GetComponent<ParticleSystem>(); }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        // Calls the method on every MonoBehaviour of this object (enabled or not); nothing when inactive.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Messages.Send(this, methodName, value, value != null) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
            }
        }
    }
}
