// Part of the plain stand-in for the game engine (not the engine itself): Time, Screen,
// Application, PlayerPrefs and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly one sixtieth of a second in this stub, where the engine
        /// measures deltaTime from real time.
        /// </summary>
        internal const float FrameLength = 1f / 60f;
        internal const float FixedStep = 0.02f;

        /// <summary>The fixed step inside FixedUpdate, the frame's length elsewhere.</summary>
        public static float deltaTime = FrameLength;
        public static int frameCount;

        internal static void Reset()
        {
            deltaTime = FrameLength;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720, where the engine reports the actual window size.
        /// </summary>
        public const int width = 1280;
        public const int height = 720;
        public static bool lockCursor;
    }

    public static class Application
    {
        /// <summary>
        /// Always false in this stub; the engine gives true when running inside its editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        /// <summary>The folder that holds Resources/: by default the src folder found above the program.</summary>
        public static string dataPath = FindDataPath();

        public static int loadedLevel;

        internal static void Reset()
        {
            loadedLevel = 0;
        }

        static string FindDataPath()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            {
                string candidate = Path.Combine(d.FullName, "src");
                if (Directory.Exists(Path.Combine(candidate, "Resources")))
                {
                    return candidate;
                }
            }
            return Path.GetFullPath("src");
        }

        /// <summary>
        /// Only printed; the engine opens the address in the system's browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Engine.Print("[OpenURL] " + url);
        }

        /// <summary>
        /// Only prints and sets a flag, where the engine closes the running player.
        /// </summary>
        public static void Quit()
        {
            Engine.Print("[Quit]");
            Engine.QuitRequested = true;
        }

        /// <summary>
        /// Records and prints the index without loading any scene, unlike the engine, which loads
        /// that level.
        /// </summary>
        public static void LoadLevel(int index)
        {
            loadedLevel = index;
            Engine.Print("[LoadLevel] " + index);
        }

        /// <summary>Only printed: the scene's level number is the host's to give.</summary>
        public static void LoadLevel(string name)
        {
            Engine.Print("[LoadLevel] " + name);
        }
    }

    /// <summary>Kept in memory, and written to a file when the host names one.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        internal static void Reset()
        {
            values.Clear();
            file = null;
        }

        /// <summary>Reads the file if it exists; later changes are written to it.</summary>
        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                if (parts[1] == "f")
                {
                    values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                }
                else
                {
                    values[parts[0]] = Uri.UnescapeDataString(parts[2]);
                }
            }
        }

        static void Set(string key, object value)
        {
            object old;
            if (values.TryGetValue(key, out old) && old.Equals(value))
            {
                return;
            }
            values[key] = value;
            if (file == null)
            {
                return;
            }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                if (pair.Value is float)
                {
                    lines.Add(pair.Key + "\tf\t" + ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture));
                }
                else
                {
                    lines.Add(pair.Key + "\ts\t" + Uri.EscapeDataString((string)pair.Value));
                }
            }
            File.WriteAllLines(file, lines);
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
    }

    /// <summary>Printed as it happens, and kept in Engine.Logs.</summary>
    public static class Debug
    {
        public static void Log(object message) { Engine.Print("[Log] " + message); }
        public static void LogWarning(object message) { Engine.Print("[Warning] " + message); }
        public static void LogError(object message) { Engine.Print("[Error] " + message); }
    }
}
