// Stand-in for UnityEngine.Object: a named engine object that equals null once destroyed; Instantiate, Destroy, FindObjectOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        int m_Id;
        string m_Name;
        internal bool destroyed;

        public virtual string name
        {
            get { return m_Name ?? ""; }
            set { m_Name = value; }
        }

        // In creation order of first use.
        internal int InstanceId()
        {
            if (m_Id == 0)
            {
                m_Id = ++s_NextId;
            }
            return m_Id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        // A destroyed object compares equal to null (and to another destroyed object), as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            // Two distinct destroyed objects compare equal here; Unity compares their instance ids
            // once both references are non-null, so they are unequal there.
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, true, position, rotation);
        }

        // Deferred to the end of the frame.
        public static void Destroy(Object obj)
        {
            Runtime.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Runtime.DestroyNow(obj);
        }

        // Keeps the object's whole hierarchy (from its root) through scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (!ReferenceEquals(go, null))
            {
                // A child's root is kept here; Unity applies this only to root objects and warns
                // for a child.
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        // Components of active scene objects only, as Unity does.
        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            // Only components are searched, so asking for GameObject finds nothing here, unlike
            // Unity.
            foreach (Component c in Runtime.components)
            {
                if (type.IsInstanceOfType(c) && Runtime.IsLive(c) && c.gameObject.activeInHierarchy)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        }
    }
}
