// The host's side of the engine stand-in (not Unity API): the example program and the tests drive the engine through it.
using System;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float Step = 1f / 60f;

        // A fresh engine: every object gone (no messages), scenes, time, input, layers, invokes, coroutines
        // and the quit flag cleared; PlayerPrefs read again from PrefsPath.
        public static void Reset()
        {
            Runtime.Reset();
            SceneName = "";
            QuitRequested = false;
        }

        // The PlayerPrefs file, in the current directory unless a path is given.
        public static string PrefsPath { get; set; } = "PlayerPrefs.txt";

        // Debug.Log output on or off (off by default); warnings and errors always go to stderr.
        public static bool LogEnabled { get; set; }

        public static void RegisterScene(string name, Action setup)
        {
            Runtime.scenes[name] = setup;
        }

        // Loads at once: destroys what DontDestroyOnLoad does not keep, then runs the scene's set-up.
        public static void LoadScene(string name)
        {
            Runtime.LoadSceneNow(name);
        }

        public static string SceneName { get; internal set; } = "";

        // One frame of Step.
        public static void Frame()
        {
            Runtime.Frame();
        }

        // Frames until that much Step time has passed (at least one); stops early once the game quits.
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / Step - 1e-3));
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        // A prefab asset outside the scene: no messages, not found by Find* or physics, and so are the
        // objects put under it (parent them before adding components); Instantiate makes live copies.
        public static GameObject NewPrefab(string name)
        {
            GameObject prefab = new GameObject(name);
            Runtime.MakeAsset(prefab);
            return prefab;
        }

        // OnApplicationPause(paused) to every behaviour of the active scene objects.
        public static void SetApplicationPause(bool paused)
        {
            Runtime.SendToAll("OnApplicationPause", paused);
        }

        // Set by Application.Quit.
        public static bool QuitRequested { get; internal set; }

        public static void RegisterLayer(int index, string name)
        {
            LayerMask.Register(index, name);
        }
    }
}
