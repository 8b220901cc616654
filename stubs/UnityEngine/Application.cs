// Stand-in for the Unity engine (headless, in memory): Application; Quit and OpenURL are recorded in Host and logged, ExternalCall goes to Host.ExternalCall.
namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        // The host may set it (e.g. Android, to reach runtime permissions).
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static string version
        {
            get { return "1.0.0"; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit()
        {
            Host.QuitCalled = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            lock (Host.OpenedUrls)
            {
                Host.OpenedUrls.Add(url);
            }
            Debug.Log("Application.OpenURL " + url);
        }

        public static void ExternalCall(string functionName, params object[] args)
        {
            Host.RaiseExternalCall(functionName, args);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
        }
    }
}
