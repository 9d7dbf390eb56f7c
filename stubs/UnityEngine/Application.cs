// Stand-in for UnityEngine.Application (Unity 4 async level loading), AsyncOperation, Screen, Debug and PlayerPrefs (kept in a text file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        // Ends the host's loop.
        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }

        // Null when the level is unknown.
        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Runtime.QueueLoad(name);
        }
    }

    // A level loading over a few frames; progress stops at 0.9 until allowSceneActivation.
    public class AsyncOperation : YieldInstruction
    {
        internal readonly string sceneName;
        internal int framesDone;

        internal AsyncOperation(string sceneName)
        {
            this.sceneName = sceneName;
            allowSceneActivation = true;
        }

        public bool allowSceneActivation { get; set; }

        public float progress { get; internal set; }

        public bool isDone { get; internal set; }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    // Log goes to the console only when the host turns it on; warnings and errors always go to stderr.
    public static class Debug
    {
        public static void Log(object message)
        {
            if (EngineHost.LogEnabled)
            {
                Console.WriteLine(message);
            }
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }

    // Written to EngineHost.PrefsPath at each change ("key value" lines, key escaped), so the values last between runs.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> s_Values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (s_Values == null)
                {
                    Load();
                }
                return s_Values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values)
            {
                lines.Add(Uri.EscapeDataString(pair.Key) + " " + pair.Value.ToString(CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(EngineHost.PrefsPath, lines);
        }

        internal static void Load()
        {
            s_Values = new Dictionary<string, int>();
            if (File.Exists(EngineHost.PrefsPath))
            {
                foreach (string line in File.ReadAllLines(EngineHost.PrefsPath))
                {
                    string[] parts = line.Split(' ');
                    if (parts.Length == 2)
                    {
                        s_Values[Uri.UnescapeDataString(parts[0])] = int.Parse(parts[1], CultureInfo.InvariantCulture);
                    }
                }
            }
        }
    }
}
