// Stand-in for Unity's UnityEngine.Debug: log lines go to standard error; `enabled` lets the tests silence them.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool enabled = true;

        static void Write(string kind, object message, Object context)
        {
            // Appends the context's name; Unity only links the context, not changing the text.
            if (enabled) Console.Error.WriteLine(kind + (message ?? "Null") + (context is null ? "" : " [" + context.name + "]"));
        }
        public static void Log(object message, Object context = null) => Write("", message, context);
        public static void LogWarning(object message, Object context = null) => Write("Warning: ", message, context);
        public static void LogError(object message, Object context = null) => Write("Error: ", message, context);
        public static void LogException(Exception exception, Object context = null) => Write("Exception: ", exception, context);
    }
}
