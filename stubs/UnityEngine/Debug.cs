// Stand-in for UnityEngine.Debug and UnityEngine.LogType (Unity engine): logs to the console and to the handler set
// with Application.RegisterLogCallback; written from src's callers.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    public sealed class Debug
    {
        /// <summary>A development build; the start runs as a release player, so it is false unless a caller sets it.</summary>
        public static bool isDebugBuild { get; set; }

        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : "Error: ";
            Console.WriteLine(prefix + text);
            Application.CallLogCallback(text, "", type);
        }
    }
}
