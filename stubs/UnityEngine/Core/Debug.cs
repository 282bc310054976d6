// Stand-in for the Unity engine: Debug (log to the console) and the log callback.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public sealed class Debug
    {

        internal static void Write(LogType type, string message, string stackTrace)
        {
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.Out.WriteLine(prefix + message);
            if (type == LogType.Exception && !string.IsNullOrEmpty(stackTrace)) Console.Out.WriteLine(stackTrace);
            Application.RaiseLog(message, stackTrace ?? "", type);
        }

        static string Str(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(LogType.Log, Str(message), null); }
        /// <summary>
        /// Each overload here ignores the context object; Unity links the console entry to it.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, Str(message), null); }
        public static void LogWarning(object message) { Write(LogType.Warning, Str(message), null); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, Str(message), null); }
        public static void LogError(object message) { Write(LogType.Error, Str(message), null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, Str(message), null); }

        public static void LogException(Exception exception) { LogException(exception, null); }

        public static void LogException(Exception exception, Object context)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        }

        /// <summary>
        /// Empty here; Unity pauses the editor.
        /// </summary>
        public static void Break() { }
    }
}
