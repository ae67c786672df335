// Stand-in for the Unity engine, not the real thing: time, log, and the devices the host drives
// (keys, joystick buttons and axes, display modes), PlayerPrefs kept in a file, and Resources
// read from the output's Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale = 1;
        internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1; }
        internal static void Advance(float step)
        {
            deltaTime = step * timeScale;
            time += deltaTime;
            realtimeSinceStartup += step;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        public static string persistentDataPath { get { return EngineHost.DataPath; } }
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public static class Input
    {
        /// <summary>Joystick buttons are KeyCodes from here on, twenty for each joystick.</summary>
        public const KeyCode FirstJoystickButton = KeyCode.Joystick1Button0;
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        static Dictionary<(int, int), float> axes = new Dictionary<(int, int), float>();

        /// <summary>Host: the keys held during the coming frame.</summary>
        public static void SetKeys(IEnumerable<KeyCode> keys) { held = new HashSet<KeyCode>(keys); }
        /// <summary>Host: a joystick axis (joystick counted from 0) keeps this value until set again.</summary>
        public static void SetJoystickAxis(int joystick, int axis, float value) { axes[(joystick, axis)] = value; }
        internal static void EndFrame() { previous = new HashSet<KeyCode>(held); }
        internal static void Reset() { held.Clear(); previous.Clear(); axes.Clear(); }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !previous.Contains(key); }
        public static IEnumerable<KeyCode> KeysDown { get { return held.Where(k => !previous.Contains(k)).OrderBy(k => k); } }
        public static bool anyKeyDown { get { return KeysDown.Any(); } }
        public static float GetJoystickAxis(int joystick, int axis)
        {
            float v;
            return axes.TryGetValue((joystick, axis), out v) ? v : 0;
        }
        public static IEnumerable<(int joystick, int axis, float value)> JoystickAxes
        {
            get { return axes.Select(a => (a.Key.Item1, a.Key.Item2, a.Value)).OrderBy(a => a.Item1).ThenBy(a => a.Item2); }
        }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate; }
    }

    public static class Screen
    {
        static Resolution current = new Resolution { width = 1280, height = 720, refreshRate = 60 };
        public static Resolution[] resolutions { get; private set; } = { current };
        public static Resolution currentResolution { get { return current; } }
        public static int width { get { return current.width; } }
        public static int height { get { return current.height; } }

        /// <summary>Host: the display's modes and the one it starts in.</summary>
        public static void SetDisplayModes(Resolution[] modes, Resolution start) { resolutions = modes; current = start; }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            current = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate };
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return values;
            }
        }
        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(Values[key]) : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? Values[key] : defaultValue; }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null || typeof(T) != typeof(TextAsset)) return null;
            return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
        }
    }
}
