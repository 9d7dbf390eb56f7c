// Stand-in for UnityEngine.Application (Unity 4 level loading), AsyncOperation, Screen, Debug and PlayerPrefs (kept in a text file).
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

        public static string loadedLevelName
        {
            get { return EngineHost.SceneName; }
        }

        // Ends the host's loop.
        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }

        // At the end of the frame.
        public static void LoadLevel(string name)
        {
            Runtime.QueueLoad(name, 0);
        }

        // Null when the level is unknown.
        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Runtime.QueueLoad(name, 3);
        }
    }

    // A level loading over a few frames; progress stops at 0.9 until allowSceneActivation.
    public class AsyncOperation : YieldInstruction
    {
        internal readonly string sceneName;
        internal readonly int frames;
        internal int framesDone;

        internal AsyncOperation(string sceneName, int frames)
        {
            this.sceneName = sceneName;
            this.frames = frames;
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

    // Written to EngineHost.PrefsPath at each change, so the values last between runs.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static Dictionary<string, object> Values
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
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        // One "type key value" line per key (i, f or s), key and text escaped.
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string text = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                lines.Add(kind + "\t" + Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(text));
            }
            File.WriteAllLines(EngineHost.PrefsPath, lines);
        }

        internal static void Load()
        {
            s_Values = new Dictionary<string, object>();
            if (!File.Exists(EngineHost.PrefsPath))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(EngineHost.PrefsPath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Uri.UnescapeDataString(parts[1]), text = Uri.UnescapeDataString(parts[2]);
                if (parts[0] == "i")
                {
                    s_Values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                }
                else if (parts[0] == "f")
                {
                    s_Values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                }
                else
                {
                    s_Values[key] = text;
                }
            }
        }
    }
}
