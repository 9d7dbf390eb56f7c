// Stand-in for UnityEngine.MonoBehaviour (coroutines, Invoke, messages by name), ScriptableObject and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool onEnabled;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Runtime.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = Messages.Invoke(this, methodName, null, false) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Runtime.StartCoroutine(this, routine, methodName);
        }

        // Stops the coroutines started with that method name.
        public void StopCoroutine(string methodName)
        {
            Runtime.StopCoroutines(this, co => co.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Runtime.StopCoroutines(this, co => true);
        }

        // Calls the method (by name, no parameter) after that many seconds of scaled time.
        public void Invoke(string methodName, float time)
        {
            Runtime.AddInvoke(this, methodName, time);
        }

        // Awake once when first active, OnEnable/OnDisable as it becomes active and enabled or stops being so;
        // an inactive object's coroutines stop.
        internal override void UpdateState()
        {
            if (!awoken && m_GameObject.activeInHierarchy)
            {
                awoken = true;
                Messages.Call(this, "Awake");
            }
            bool active = !destroyed && m_GameObject.activeInHierarchy;
            if (active && enabled && !onEnabled)
            {
                onEnabled = true;
                Messages.Call(this, "OnEnable");
            }
            else if (!(active && enabled) && onEnabled)
            {
                onEnabled = false;
                Messages.Call(this, "OnDisable");
            }
            if (!active)
            {
                StopAllCoroutines();
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Cloner.NewInstance(type);
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }

    public class YieldInstruction
    {
    }

    // Waits in scaled time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal object waitFor;
        internal double resumeAt;
        internal int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }
    }

    // Unity's messages: methods found by name at any access level, the most derived first.
    internal static class Messages
    {
        sealed class Target
        {
            public MethodInfo method;
            public ParameterInfo[] parameters;
        }

        static readonly Dictionary<Type, Dictionary<string, Target[]>> s_Cache = new Dictionary<Type, Dictionary<string, Target[]>>();

        static Target[] Find(Type type, string name)
        {
            Dictionary<string, Target[]> byName;
            if (!s_Cache.TryGetValue(type, out byName))
            {
                s_Cache[type] = byName = new Dictionary<string, Target[]>();
            }
            Target[] found;
            if (!byName.TryGetValue(name, out found))
            {
                List<Target> list = new List<Target>();
                for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters)
                        {
                            list.Add(new Target { method = m, parameters = m.GetParameters() });
                        }
                    }
                }
                byName[name] = found = list.ToArray();
            }
            return found;
        }

        internal static bool Call(MonoBehaviour mb, string name)
        {
            return Call(mb, name, null, false);
        }

        // Calls the method; one that returns an IEnumerator runs as a coroutine. False when there is none.
        internal static bool Call(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            Target[] targets = Find(mb.GetType(), name);
            if (targets.Length == 0)
            {
                return false;
            }
            // Any message whose method returns an IEnumerator is started as a coroutine here,
            // Awake and OnEnable included; Unity does not run Awake, OnEnable or OnDisable as
            // coroutines.
            IEnumerator routine = Invoke(mb, name, arg, hasArg) as IEnumerator;
            if (routine != null)
            {
                Runtime.StartCoroutine(mb, routine, null);
            }
            return true;
        }

        // The overload taking the argument, else the one without parameter, else one parameter given its default.
        internal static object Invoke(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            Target chosen = null;
            object[] args = null;
            foreach (Target t in Find(mb.GetType(), name))
            {
                if (hasArg && t.parameters.Length == 1 && t.parameters[0].ParameterType.IsInstanceOfType(arg))
                {
                    chosen = t;
                    args = new object[] { arg };
                    break;
                }
                if (t.parameters.Length == 0 && (chosen == null || chosen.parameters.Length != 0))
                {
                    chosen = t;
                    args = null;
                }
                else if (chosen == null && t.parameters.Length == 1)
                {
                    ParameterInfo p = t.parameters[0];
                    chosen = t;
                    args = new object[] { p.HasDefaultValue ? p.DefaultValue : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null) };
                }
            }
            if (chosen == null)
            {
                return null;
            }
            try
            {
                return chosen.method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // To every MonoBehaviour of an active scene object; true when one has the method.
        internal static bool Send(GameObject go, string name, object arg, bool hasArg)
        {
            if (go.destroyed || go.isAsset || !go.activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!ReferenceEquals(mb, null) && !mb.destroyed && Call(mb, name, arg, hasArg))
                {
                    received = true;
                }
            }
            return received;
        }
    }
}
