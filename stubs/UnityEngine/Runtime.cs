// Stand-in for the engine's core (no Unity API): the scene's objects, the frame loop, destroys, coroutines, invokes, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Runtime
    {
        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public long order;
            public bool cancelled;
        }

        // Every GameObject made (prefab assets too), and the components of scene objects, in creation order.
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        // While above 0 (a scene being set up), Awake and OnEnable wait.
        internal static int suspend;

        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<AsyncOperation> s_Loads = new List<AsyncOperation>();
        static long s_InvokeOrder;
        static double s_FixedBacklog;

        internal static bool IsLive(Component c)
        {
            return !c.destroyed && !c.m_GameObject.isAsset;
        }

        internal static void Register(Component c)
        {
            components.Add(c);
            if (c is MonoBehaviour)
            {
                behaviours.Add((MonoBehaviour)c);
            }
        }

        internal static List<T> Live<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T && IsLive(c) && c.m_GameObject.activeInHierarchy)
                {
                    found.Add((T)c);
                }
            }
            return found;
        }

        internal static void RefreshComponent(Component c)
        {
            if (suspend == 0 && IsLive(c))
            {
                c.UpdateState();
            }
        }

        // After a change of activity somewhere in this hierarchy.
        internal static void Refresh(GameObject go)
        {
            if (suspend > 0 || go.isAsset || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!c.destroyed)
                {
                    c.UpdateState();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            foreach (Transform child in go.transform.children)
            {
                MakeAsset(child.gameObject);
            }
        }

        // ------------------------------ Frame ---------------------------------

        internal static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            FlushStarts();
            s_FixedBacklog += Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && s_FixedBacklog >= Time.fixedDeltaTime - 1e-6)
            {
                s_FixedBacklog -= Time.fixedDeltaTime;
                Time.BeginFixed();
                FlushStarts();
                CallAll("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.EndFixed();
            }
            FlushStarts();
            CallAll("Update");
            RunCoroutines(false);
            RunInvokes();
            int count = components.Count;
            for (int i = 0; i < count; i++)
            {
                if (IsLive(components[i]))
                {
                    components[i].EngineUpdate();
                }
            }
            FlushStarts();
            CallAll("LateUpdate");
            CallAll("OnGUI");
            RunCoroutines(true);
            while (s_DestroyQueue.Count > 0)
            {
                Object[] batch = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
            gameObjects.RemoveAll(go => go.destroyed);
            components.RemoveAll(c => !IsLive(c));
            behaviours.RemoveAll(c => !IsLive(c));
            s_Coroutines.RemoveAll(co => co.done);
            s_Invokes.RemoveAll(inv => inv.cancelled);
            StepLoads();
        }

        static void FlushStarts()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (!mb.started && mb.onEnabled && IsLive(mb))
                {
                    mb.started = true;
                    Messages.Call(mb, "Start");
                }
            }
        }

        // Enabled behaviours of active objects that have started; those added meanwhile wait for the next frame.
        static void CallAll(string message)
        {
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (mb.started && mb.onEnabled && IsLive(mb))
                {
                    Messages.Call(mb, message);
                }
            }
        }

        internal static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.awoken && IsLive(mb) && mb.m_GameObject.activeInHierarchy)
                {
                    Messages.Call(mb, message, arg, true);
                }
            }
        }

        // ------------------------------ Destroy ---------------------------------

        internal static void QueueDestroy(Object o)
        {
            if (!ReferenceEquals(o, null) && !o.destroyed && !s_DestroyQueue.Exists(q => ReferenceEquals(q, o)))
            {
                s_DestroyQueue.Add(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed)
            {
                return;
            }
            GameObject go = o as GameObject;
            Component c = o as Component;
            if (!ReferenceEquals(go, null))
            {
                DestroyTree(go);
            }
            else if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (!ReferenceEquals(c, null))
            {
                Retire(new List<Component> { c });
                c.m_GameObject.components.RemoveAt(c.m_GameObject.components.FindIndex(x => ReferenceEquals(x, c)));
            }
            else
            {
                o.destroyed = true;
            }
        }

        // OnDisable for the whole hierarchy, then OnDestroy, then the objects are gone.
        static void DestroyTree(GameObject root)
        {
            if (root.dying)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);
            List<Component> parts = new List<Component>();
            foreach (GameObject go in tree)
            {
                go.dying = true;
                parts.AddRange(go.components);
            }
            Retire(parts);
            foreach (GameObject go in tree)
            {
                go.destroyed = true;
            }
            root.transform.Detach();
        }

        static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children)
            {
                CollectTree(child.gameObject, tree);
            }
        }

        static void Retire(List<Component> parts)
        {
            foreach (Component c in parts)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!ReferenceEquals(mb, null) && mb.onEnabled && !mb.m_GameObject.isAsset)
                {
                    mb.onEnabled = false;
                    Messages.Call(mb, "OnDisable");
                }
            }
            foreach (Component c in parts)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!ReferenceEquals(mb, null))
                {
                    if (mb.awoken && !mb.m_GameObject.isAsset)
                    {
                        Messages.Call(mb, "OnDestroy");
                    }
                    StopCoroutines(mb, co => true);
                    s_Invokes.ForEach(inv => inv.cancelled |= ReferenceEquals(inv.owner, mb));
                }
                c.destroyed = true;
            }
        }

        // ------------------------------ Coroutines ---------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            // A null routine gives null here with no error, whereas Unity's StartCoroutine throws
            // a NullReferenceException for it.
            if (routine == null)
            {
                return null;
            }
            if (owner.destroyed || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            s_Coroutines.Add(co);
            Resume(co);
            return co;
        }

        // Runs to the next yield; a coroutine that ends resumes those waiting for it at once.
        static void Resume(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.done)
            {
                return;
            }
            if (!more)
            {
                co.done = true;
                foreach (Coroutine waiter in co.waiters)
                {
                    if (!waiter.done && waiter.waitFor == co)
                    {
                        Resume(waiter);
                    }
                }
                return;
            }
            object current = co.routine.Current;
            if (current is IEnumerator)
            {
                current = StartCoroutine(co.owner, (IEnumerator)current, null);
            }
            co.waitFor = current;
            co.frame = Time.frameCount;
            if (current is WaitForSeconds)
            {
                co.resumeAt = Time.s_Time + ((WaitForSeconds)current).seconds;
            }
            Coroutine child = current as Coroutine;
            if (child != null && !child.done)
            {
                child.waiters.Add(co);
            }
        }

        // After Update (null, WaitForSeconds, a stopped nested coroutine, an AsyncOperation), or at the end of the frame.
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.m_GameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                object w = co.waitFor;
                bool ready;
                if (w is WaitForEndOfFrame)
                {
                    ready = endOfFrame;
                }
                else if (endOfFrame)
                {
                    ready = false;
                }
                else if (w is Coroutine)
                {
                    ready = ((Coroutine)w).done;
                }
                else if (w is AsyncOperation)
                {
                    ready = ((AsyncOperation)w).isDone;
                }
                else if (co.frame >= Time.frameCount)
                {
                    ready = false;
                }
                else if (w is WaitForSeconds)
                {
                    ready = Time.s_Time >= co.resumeAt - 1e-5;
                }
                else
                {
                    ready = true;
                }
                if (ready)
                {
                    Resume(co);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (ReferenceEquals(co.owner, owner) && match(co))
                {
                    co.done = true;
                }
            }
        }

        // ------------------------------ Invoke ---------------------------------

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            s_Invokes.Add(new Invocation { owner = owner, method = method, due = Time.s_Time + time, order = ++s_InvokeOrder });
        }

        // Due ones in time order; invokes added meanwhile wait for the next frame.
        static void RunInvokes()
        {
            long last = s_InvokeOrder;
            while (true)
            {
                Invocation next = null;
                foreach (Invocation inv in s_Invokes)
                {
                    if (!inv.cancelled && inv.order <= last && inv.due <= Time.s_Time + 1e-5 && (next == null || inv.due < next.due))
                    {
                        next = inv;
                    }
                }
                if (next == null)
                {
                    return;
                }
                next.cancelled = true;
                if (!next.owner.destroyed && !Messages.Call(next.owner, next.method))
                {
                    Debug.LogError("Trying to Invoke method: " + next.owner.GetType().Name + "." + next.method + " couldn't be called.");
                }
            }
        }

        // ------------------------------ Scenes ---------------------------------

        internal static AsyncOperation QueueLoad(string name)
        {
            // Only names added to scenes can load, each built by its registered setup action,
            // while Unity loads scenes from the build, and its error for an unknown scene mentions
            // the build settings.
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
                return null;
            }
            AsyncOperation op = new AsyncOperation(name);
            s_Loads.Add(op);
            return op;
        }

        // At the end of each frame: the first load goes on up to 0.9 over a few frames, then activates once allowed.
        static void StepLoads()
        {
            // Every load takes exactly three frames here, whatever the scene, while Unity's
            // progress follows the loading work: framesDone 1 gives 0.9 * 1 / 3 = 0.3, then 0.6,
            // then 0.9, and only a later call with allowSceneActivation true builds the scene and
            // sets progress to 1.
            const int loadFrames = 3;
            if (s_Loads.Count == 0)
            {
                return;
            }
            AsyncOperation op = s_Loads[0];
            if (op.framesDone < loadFrames)
            {
                op.framesDone++;
                op.progress = op.framesDone == loadFrames ? 0.9f : 0.9f * op.framesDone / loadFrames;
                return;
            }
            if (!op.allowSceneActivation)
            {
                return;
            }
            s_Loads.RemoveAt(0);
            LoadSceneNow(op.sceneName);
            op.progress = 1f;
            op.isDone = true;
        }

        // Destroys the scene objects not kept by DontDestroyOnLoad, then builds the new scene; its objects
        // get Awake and OnEnable once it is all built, as in Unity.
        internal static void LoadSceneNow(string name)
        {
            Action setup;
            if (!scenes.TryGetValue(name, out setup))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (!go.destroyed && !go.isAsset && ReferenceEquals(go.transform.parentRaw, null) && !go.keepOnLoad)
                {
                    DestroyTree(go);
                }
            }
            EngineHost.SceneName = name;
            suspend++;
            try
            {
                setup();
            }
            finally
            {
                suspend--;
            }
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (ReferenceEquals(go.transform.parentRaw, null))
                {
                    Refresh(go);
                }
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in gameObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            gameObjects.Clear();
            components.Clear();
            behaviours.Clear();
            scenes.Clear();
            s_DestroyQueue.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Loads.Clear();
            suspend = 0;
            s_FixedBacklog = 0;
            Time.Reset();
            Input.Reset();
            LayerMask.Reset();
            Physics.Reset();
            PlayerPrefs.Load();
        }
    }
}
