// Stands in for the Unity engine's Time, Input, Screen, Camera, Debug, Application, PlayerPrefs,
// Resources and GUILayout.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }

        /// <summary>
        /// Only button 0 ever reports a press here; Unity reports the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && EngineHost.mouseDown; }

        public static Vector3 mousePosition { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    /// <summary>World and screen map linearly: 100 pixels a unit, the world's origin at the screen's centre.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Any camera found qualifies here, whereas Unity's Camera.main is the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }

        public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x * 100 + Screen.width / 2f, p.y * 100 + Screen.height / 2f, p.z); }

        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3((p.x - Screen.width / 2f) / 100, (p.y - Screen.height / 2f) / 100, p.z); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            EngineHost.QuitRequested = true;
        }

        /// <summary>The environment variable PERSISTENT_DATA_PATH points it elsewhere (tests and tries use their own).</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-player");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    /// <summary>Kept in a JSON file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Read().TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }

        /// <summary>
        /// Does nothing because each SetString already rewrites the file, whereas Unity keeps
        /// changes in memory until Save or a normal quit.
        /// </summary>
        public static void Save() { }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Loads text assets from the Resources folder copied beside the program.</summary>
    public static class Resources
    {
        /// <summary>
        /// Only TextAsset loads, from .json or .txt files, here; any other type gives null, unlike
        /// Unity's loader.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            foreach (string ending in new[] { ".json", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ending);
                if (typeof(T) == typeof(TextAsset) && File.Exists(file))
                    return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            return null;
        }
    }

    /// <summary>Writes into the screen that the host shows; a button answers true in the frame after the host clicks it.</summary>
    public static class GUILayout
    {
        public static void BeginHorizontal() { }

        public static void EndHorizontal() { }

        public static void Label(string text) { EngineHost.Gui.Add(text); }

        public static bool Button(string text)
        {
            EngineHost.Gui.Add("[" + text + "]");
            return EngineHost.guiClicked == text;
        }
    }
}
