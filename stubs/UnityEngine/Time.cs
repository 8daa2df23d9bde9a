// Stand-in for the Unity engine (no engine here): virtual Time, Debug (prints to the console) and
// Application (OpenURL prints the address, Quit ends the console run).
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>Virtual time: each Engine.Frame adds Engine.FrameDelta.</summary>
    public static class Time
    {
        internal static double timeAsDouble;
        public static float deltaTime => Engine.FrameDelta;
        public static float realtimeSinceStartup => (float)timeAsDouble;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            timeAsDouble += Engine.FrameDelta;
        }

        internal static void Reset()
        {
            timeAsDouble = 0;
            frameCount = 0;
        }
    }

    /// <summary>Writes to Engine.Output (the console unless the host redirects it).</summary>
    public static class Debug
    {
        public static void Log(object message) => Engine.Out.WriteLine(message);
        public static void LogWarning(object message) => Engine.Out.WriteLine("Warning: " + message);
        public static void LogError(object message) => Engine.Out.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Engine.Out.WriteLine("OpenURL: " + url);

        /// <summary>OnApplicationQuit on the live behaviours; the console run ends after the current command.</summary>
        public static void Quit()
        {
            if (Engine.QuitRequested)
                return;
            Engine.QuitRequested = true;
            foreach (Component c in Engine.components.ToArray())
                if (c is Behaviour b && b.enableCalled)
                    Engine.Call(b, "OnApplicationQuit");
        }

        /// <summary>$HQ_DATA_PATH, else ~/.local/share/ixvoto/game; made on use.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("HQ_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                        Environment.SpecialFolderOption.Create), "ixvoto", "game");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
