// Stand-in for UnityEngine (engine core): the running player: its data folder (PROGRAM_DATA_PATH overrides it), version, platform and quit request (OnApplicationQuit sent to the live behaviours).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        OSXPlayer = 1,
        LinuxPlayer = 13,
        WindowsEditor = 7,
        OSXEditor = 0,
        LinuxEditor = 16
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>True once the game has asked to quit; the host stops stepping the loop then, and clears it for a new play session.</summary>
        public static bool QuitRequested { get; set; }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PROGRAM_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Program");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string version
        {
            get { return typeof(Application).Assembly.GetName().Version.ToString(3); }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            if (!QuitRequested)
            {
                QuitRequested = true;
                foreach (Behaviour behaviour in Lifecycle.Live.ToArray())
                {
                    if (!behaviour.destroyed)
                    {
                        Lifecycle.Call(behaviour, "OnApplicationQuit");
                    }
                }
                quitting?.Invoke();
            }
        }
    }
}
