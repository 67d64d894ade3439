// Stand-in for Unity's Application (UnityEngine): a Windows player with a data folder under the user's home; Quit and OpenURL are logged. Not the engine.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static string persistentDataPathValue;
        internal static SystemLanguage systemLanguageValue = SystemLanguage.English;
        internal static bool quitRequested;

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform
        {
            // Fixed in this stub; Unity reports the platform it actually runs on.
            get { return RuntimePlatform.WindowsPlayer; }
        }

        // Default: ~/.config/unity3d/DefaultCompany/ZombieGame (as Unity on Linux); created when read.
        public static string persistentDataPath
        {
            get
            {
                string path = persistentDataPathValue;
                if (string.IsNullOrEmpty(path))
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    path = Path.Combine(home, ".config", "unity3d", "DefaultCompany", "ZombieGame");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get { return systemLanguageValue; }
        }

        public static NetworkReachability internetReachability
        {
            // Always reachable by LAN here, unlike Unity, which reports the real connection.
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only logged here; Unity opens the URL.
            Debug.Log("Application.OpenURL: " + url);
        }

        internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
        }
    }
}
