// Stand-in for the Unity engine's Debug (UnityEngine).
using System;

namespace UnityEngine
{
    // Writes the engine's console messages to standard error, one line each with its level.
    public static class Debug
    {
        public static void Log(object message) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);
        public static void LogException(Exception exception) => Write("Exception", exception);

        private static void Write(string level, object message)
        {
            Console.Error.WriteLine("[" + level + "] " + (message == null ? "Null" : message.ToString()));
        }
    }
}
