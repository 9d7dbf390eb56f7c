using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
    // The phone's back key (Escape) calls the last method pushed.
    public class AndroidKeysManager : Singleton<AndroidKeysManager>
    {
        private class Entry
        {
            public Action method;
            public bool callOnce;
        }

        private static List<Entry> s_stack = new List<Entry>();

        // With p_callOnce the method is removed when the back key has called it.
        public static void PushMethod(Action p_method, bool p_callOnce)
        {
            s_stack.Add(new Entry { method = p_method, callOnce = p_callOnce });
            // The live instance watches the key.
            Instance.enabled = true;
        }

        public static void RemoveMethod(Action p_method)
        {
            s_stack.RemoveAll(entry => entry.method == p_method);
        }

        private void Update()
        {
            if (s_stack.Count > 0 && Input.GetKeyDown(KeyCode.Escape))
            {
                Entry last = s_stack[s_stack.Count - 1];
                if (last.callOnce)
                {
                    s_stack.RemoveAt(s_stack.Count - 1);
                }
                last.method();
            }
        }
    }
}
