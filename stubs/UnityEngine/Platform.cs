// Stand-in for UnityEngine: the platform (simulated time, touch input, application, device, logging).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    // Every frame lasts 1/60 s, so runs are repeatable.
    public static class Time
    {
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float smoothDeltaTime { get { return Engine.FrameTime; } }
        public static float time { get { return Engine.frame * Engine.FrameTime; } }
        /// <summary>
        /// This is the simulated clock, the same as Time.time, unlike Unity, where it is real
        /// elapsed time.
        /// </summary>
        public static float realtimeSinceStartup { get { return Engine.frame * Engine.FrameTime; } }
        public static int frameCount { get { return Engine.frame; } }
    }

    public enum TouchPhase
    {
        Began,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
    }

    // The state of the current frame, set by the engine from Engine.TouchDown/TouchUp/PressBack.
    public static class Input
    {
        internal static Touch[] current = new Touch[0];
        internal static bool back;

        public static Touch[] touches { get { return (Touch[])current.Clone(); } }

        public static bool GetKeyDown(KeyCode key)
        {
            return key == KeyCode.Escape && back;
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-data");

        /// <summary>
        /// Nothing is opened in this stub. The URL is only printed and recorded, unlike Unity,
        /// which hands it to the system browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("[url] " + url);
            Engine.OpenedUrls.Add(url);
        }

        public static void Quit()
        {
            Console.WriteLine("[quit]");
            Engine.QuitRequested = true;
        }
    }

    public static class SystemInfo
    {
        // Stable for a data folder.
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(Application.persistentDataPath))).Substring(0, 32).ToLowerInvariant(); }
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("[vibrate]");
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("[debug] " + message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[error] " + message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }
    }
}
