// Stand-in for Unity's Time, Input, Application, PlayerPrefs, Debug, Screen and SceneManager, as the game's
// scripts use them. Input is set by the player's commands; the platform is Android, the game's own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime;
        public static float timeScale = 1f;
        public static int frameCount;
    }

    public enum KeyCode { None, Escape, Space, Return }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown, mouseUp, mouseHeld;
        public static Vector3 mousePosition;
        public static int touchCount;

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }

        /// <summary>The player's input for the next frame: a key, or the pointer pressed or released.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void Press(Vector3 position) { mousePosition = position; mouseDown = mouseHeld = true; touchCount = 1; }
        public static void Release() { mouseUp = true; mouseHeld = false; touchCount = 0; }
        internal static void EndFrame() { keysDown.Clear(); mouseDown = mouseUp = false; }
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, LinuxEditor, Android, IPhonePlayer, WindowsPlayer, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string dataPath { get { return Engine.DataPath; } }
        public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
        public static NetworkReachability internetReachability
        {
            get { return Engine.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
        public static int targetFrameRate;
        /// <summary>
        /// Only writes the address to the console; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File { get { return Path.Combine(Engine.PersistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (System.IO.File.Exists(File))
                    foreach (string line in System.IO.File.ReadAllLines(File))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return values;
            }
        }
        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue; }
        public static void SetFloat(string key, float value) { Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void Save()
        {
            Directory.CreateDirectory(Engine.PersistentDataPath);
            System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Warnings and errors go to the console the same way Log does, with no log type kept,
        /// whereas Unity's console marks them as warnings and errors.
        /// </summary>
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
        public static void LogException(Exception e) { Console.WriteLine(e); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
    public static class Screen { public static int sleepTimeout; public static int width = 1280, height = 720; }
    public static class QualitySettings { public static int vSyncCount; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; public string name; }

    public static class SceneManager
    {
        internal static int activeIndex = -1;
        static AsyncOperation pending;
        static int pendingIndex;

        /// <summary>
        /// The scene's name here is its build index as text, such as "2"; in Unity it is the scene
        /// asset's name.
        /// </summary>
        public static Scene GetActiveScene() { return new Scene { buildIndex = activeIndex, name = activeIndex.ToString() }; }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Console.WriteLine("LoadScene " + sceneBuildIndex);
            pending = new AsyncOperation();
            pendingIndex = sceneBuildIndex;
            return pending;
        }
        /// <summary>
        /// Goes through the same pending operation that Advance moves on in 0.3 steps, so it takes
        /// several frames and waits on allowSceneActivation. Unity's LoadScene finishes by the next
        /// frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex); }

        /// <summary>Each frame: the pending load's progress, then the scene at 0.9 once activation is allowed.</summary>
        internal static void Advance()
        {
            if (pending == null) return;
            if (pending.progress < 0.9f) { pending.progress = Math.Min(0.9f, pending.progress + 0.3f); return; }
            if (!pending.allowSceneActivation) return;
            AsyncOperation op = pending;
            pending = null;
            Engine.LoadScene(pendingIndex);
            op.progress = 1f;
            op.isDone = true;
        }
    }
}
