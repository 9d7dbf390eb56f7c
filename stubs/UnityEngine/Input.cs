// Stand-in for UnityEngine.Input (mouse, keys, touches) and KeyCode; the host sets the state between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Keypad1 = 257,
        Keypad2 = 258,
        Keypad3 = 259,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        sealed class Press
        {
            public bool held;
            public int downFrame = -1;
            public int upFrame = -1;
        }

        sealed class Finger
        {
            public int id;
            public Vector2 position;
            public int began;
            public int moved = -1;
            public int ended = -1;
        }

        static Vector3 s_MousePosition;
        static readonly Press[] s_Mouse = { new Press(), new Press(), new Press() };
        static readonly Dictionary<KeyCode, Press> s_Keys = new Dictionary<KeyCode, Press>();
        static readonly List<Finger> s_Fingers = new List<Finger>();

        // The frame that sees a change the host makes now.
        static int Next
        {
            get { return Time.frameCount + 1; }
        }

        // ---- Host side: state set between frames; Down/Up (and a touch's Began/Ended) show in the next frame.

        public static void SetMousePosition(Vector3 position)
        {
            // The z given by the host is kept as set, while Unity's mousePosition always has a z
            // of 0.
            s_MousePosition = position;
        }

        public static void SetMouseButton(int button, bool down)
        {
            Change(s_Mouse[button], down);
        }

        public static void SetKey(KeyCode key, bool down)
        {
            Press press;
            if (!s_Keys.TryGetValue(key, out press))
            {
                s_Keys[key] = press = new Press();
            }
            Change(press, down);
        }

        // A finger down (Began, then Moved when its position changes) or lifted (Ended, at least a frame after Began).
        public static void SetTouch(int fingerId, Vector2 position, bool down)
        {
            Finger finger = s_Fingers.Find(f => f.id == fingerId && f.ended < 0);
            if (finger == null)
            {
                if (down)
                {
                    s_Fingers.Add(new Finger { id = fingerId, position = position, began = Next });
                }
            }
            else if (!down)
            {
                finger.position = position;
                finger.ended = System.Math.Max(Next, finger.began + 1);
            }
            else if (position != finger.position)
            {
                finger.position = position;
                finger.moved = Next;
            }
        }

        static void Change(Press press, bool down)
        {
            if (press.held != down)
            {
                press.held = down;
                if (down)
                {
                    press.downFrame = Next;
                }
                else
                {
                    press.upFrame = Next;
                }
            }
        }

        internal static void BeginFrame()
        {
            s_Fingers.RemoveAll(f => f.ended >= 0 && f.ended < Time.frameCount);
        }

        internal static void Reset()
        {
            s_MousePosition = Vector3.zero;
            for (int i = 0; i < s_Mouse.Length; i++)
            {
                s_Mouse[i] = new Press();
            }
            s_Keys.Clear();
            s_Fingers.Clear();
        }

        // ---- Engine side.

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static bool GetMouseButton(int button)
        {
            return s_Mouse[button].held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_Mouse[button].downFrame == Time.frameCount;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return s_Mouse[button].upFrame == Time.frameCount;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            Press press;
            return s_Keys.TryGetValue(key, out press) && press.downFrame == Time.frameCount;
        }

        // While any key or mouse button is held.
        public static bool anyKey
        {
            get
            {
                foreach (Press press in s_Keys.Values)
                {
                    if (press.held)
                    {
                        return true;
                    }
                }
                return s_Mouse[0].held || s_Mouse[1].held || s_Mouse[2].held;
            }
        }

        public static int touchCount
        {
            get { return s_Fingers.FindAll(f => f.began <= Time.frameCount).Count; }
        }

        public static Touch GetTouch(int index)
        {
            Finger finger = s_Fingers.FindAll(f => f.began <= Time.frameCount)[index];
            int frame = Time.frameCount;
            TouchPhase phase = finger.ended == frame ? TouchPhase.Ended : finger.began == frame ? TouchPhase.Began : finger.moved == frame ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { fingerId = finger.id, position = finger.position, phase = phase };
        }
    }
}
