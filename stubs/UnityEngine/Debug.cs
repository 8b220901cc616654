// Stand-in for the Unity engine (headless, in memory): Debug, logging to standard output ("[Log] ...", "[Warning] ...", "[Error] ...") and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static readonly object _lock = new object();

        public static void Log(object message)
        {
            // Log, LogWarning and LogError pass an empty stack trace to logMessageReceived in this
            // stub, unlike Unity, which by default passes the calling stack.
            Write(LogType.Log, Text(message), "");
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args), "");
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, Text(message), "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, Text(message), "");
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace ?? "");
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        private static void Write(LogType type, string condition, string stackTrace)
        {
            string level = type == LogType.Log ? "Log" : type == LogType.Warning ? "Warning" : "Error";
            lock (_lock)
            {
                Console.WriteLine("[" + level + "] " + condition);
                Application.RaiseLog(condition, stackTrace, type);
            }
        }
    }
}
