// Stand-in for UnityEngine (engine core): the log, written to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static void Write(string prefix, object message)
        {
            Console.Out.WriteLine(prefix + (message?.ToString() ?? "Null"));
        }

        public static void Log(object message)
        {
            Write("", message);
        }

        /// <summary>
        /// The context argument is ignored in every overload here; Unity links the entry to that
        /// object.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Write("", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        public static void LogError(object message, Object context)
        {
            Write("Error: ", message);
        }

        public static void LogException(Exception exception)
        {
            // There is no stack trace here, unlike Unity.
            Write("Exception: ", exception.GetType().Name + ": " + exception.Message);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }
    }
}
