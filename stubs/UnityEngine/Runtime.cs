// Stand-in for the Unity engine: Debug (log file), Time (game clock), Application, Screen, Input, Resources and enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }


    public static partial class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception e) { Write(LogType.Exception, e); }

        static readonly object s_Lock = new object();
        static StreamWriter s_Writer;

        // Lines of the current run, newest last (tests read them).
        public static readonly List<string> Lines = new List<string>();

        internal static void OpenLog(string path)
        {
            lock (s_Lock)
            {
                s_Writer?.Dispose();
                Lines.Clear();
                s_Writer = new StreamWriter(new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
            }
        }

        static void Write(LogType type, object message)
        {
            string line = string.Format("[{0:F2}] {1}: {2}", Time.time, type, message == null ? "Null" : message.ToString());
            lock (s_Lock)
            {
                Lines.Add(line);
                if (Lines.Count > 5000) Lines.RemoveRange(0, 1000);
                s_Writer?.WriteLine(line);
            }
        }
    }

    // The game clock: it moves a fixed step each frame, so waits cost no real time.
    public static partial class Time
    {
        internal static float s_Time, s_UnscaledTime;
        internal static int s_FrameCount;
        public static float timeScale { get; set; } = 1f;
        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return Engine.FrameStep * timeScale; } }
        public static float unscaledDeltaTime { get { return Engine.FrameStep; } }
        public static float realtimeSinceStartup { get { return s_UnscaledTime; } }
        public static int frameCount { get { return s_FrameCount; } }
    }

    public static partial class Application
    {
        public static int loadedLevel { get { return Engine.LoadedLevel; } }

        public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(index); }

        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath { get { return Engine.Dir("persistent"); } }
        public static string temporaryCachePath { get { return Engine.Dir("cache"); } }
        public static string streamingAssetsPath { get { return Engine.Dir("streamingassets"); } }

        // URLs the game asked the system to open (a browser or store on a phone).
        public static readonly List<string> OpenedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Debug.Log("OpenURL " + url);
        }

    }


    public static partial class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static partial class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    // No hardware input: touches arrive through the Player's commands. A touch is the button "Fire1"
    // (the first mouse button) going down on the next frame and up on the one after.
    public static partial class Input
    {
        static int s_DownFrame = -1, s_UpFrame = -1;
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool GetButton(string name) { return name == "Fire1" && Time.frameCount == s_DownFrame; }
        public static bool GetButtonDown(string name) { return name == "Fire1" && Time.frameCount == s_DownFrame; }
        public static bool GetButtonUp(string name) { return name == "Fire1" && Time.frameCount == s_UpFrame; }

        /// <summary>A finger touches the screen and lifts (the Player's tap).</summary>
        public static void Touch() { s_DownFrame = Time.frameCount + 1; s_UpFrame = Time.frameCount + 2; }
    }


    // Resources: nothing ships with this build, so each load yields a blank asset of the asked
    // type, named after the path (the same object for the same path and type).
    public static partial class Resources
    {
        public static Object Load(string path) { return Placeholders.LoadResource(path, typeof(GameObject)); }
        public static Object Load(string path, Type systemTypeInstance) { return Placeholders.LoadResource(path, systemTypeInstance); }
        public static T Load<T>(string path) where T : Object { return (T)Placeholders.LoadResource(path, typeof(T)); }
        public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Done(); }
        public static void UnloadAsset(Object assetToUnload) { }
    }


    public partial class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception inner) : base(message, inner) { }
    }

    public partial struct LayerMask
    {
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask m) { return m.m_Mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { m_Mask = i }; }
    }

}
