// Stand-in for UnityEngine.Application (Unity engine): levels through the scene builders registered with EngineHost,
// persistentDataPath in a temp folder, the log callback; OpenURL and Quit are only recorded. Written from src's callers.
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static LogCallback logCallback;
        static bool inLogCallback;

        public static bool isPlaying { get { return true; } }

        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>Destroys the scene's root objects (not those kept with DontDestroyOnLoad), runs the scene's builder
        /// and sends OnLevelWasLoaded; called inside a frame, this happens at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            EngineHost.LoadLevel(name);
        }

        /// <summary>The level switches in at the end of a later frame, once allowSceneActivation is true.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            return EngineHost.LoadLevelAsync(name);
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), "unity-persistent-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Reachable by default (the game server runs in this process); a test may set it.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrls.Add(url);
        }

        /// <summary>Recorded in EngineHost.QuitRequested; the first call sends OnApplicationQuit.</summary>
        public static void Quit()
        {
            if (EngineHost.QuitRequested) return;
            EngineHost.QuitRequested = true;
            EngineHost.Broadcast("OnApplicationQuit", false, null);
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            logCallback = handler;
        }

        internal static void CallLogCallback(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logCallback;
            if (handler == null || inLogCallback) return;
            inLogCallback = true;
            try
            {
                handler(condition, stackTrace, type);
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
            }
            finally
            {
                inLogCallback = false;
            }
        }

        internal static void ResetState()
        {
            loadedLevelName = "";
            logCallback = null;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            targetFrameRate = -1;
        }
    }
}
