/*
 * Routes the game's log calls to UnityEngine.Debug. Debug and Info go to the normal log, Warning
 * and Error to theirs, and only Debug and Error add the method name.
 */
namespace SlotUtil
{
    /// <summary>
    /// The game's log: each level goes to the engine's log.
    /// </summary>
    public static class Log
    {
        public enum LogLevels
        {
            Low,
            High
        }

        public static void Debug(string message, object context = null, string method = null)
        {
            UnityEngine.Debug.Log(Format(message, method));
        }

        public static void Info(string message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void Warning(string message)
        {
            UnityEngine.Debug.LogWarning(message);
        }

        public static void Error(string message, object context = null, string method = null)
        {
            UnityEngine.Debug.LogError(Format(message, method));
        }

        private static string Format(string message, string method)
        {
            // A null or empty method gives the bare message; method "Spin" with "done" gives
            // "[Spin] done".
            return string.IsNullOrEmpty(method) ? message : "[" + method + "] " + message;
        }
    }
}
