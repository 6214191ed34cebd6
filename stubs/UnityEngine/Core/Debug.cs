// Stand-in for the engine's Debug log: one line per message on standard output (Console.Out).
// isDebugBuild is the setting DEBUG_BUILD: "1" is a development build, anything else (or unset) a
// build that players get.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild => Environment.GetEnvironmentVariable("DEBUG_BUILD") == "1";
        static void Write(string prefix, object message) => Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        public static void Log(object message) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarningFormat(string format, params object[] args) => Write("Warning: ", string.Format(format, args));
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("Error: ", string.Format(format, args));
        public static void LogException(Exception exception)
        {
            var site = exception.TargetSite;
            Write("Error: ", exception.GetType().Name + ": " + exception.Message + (site != null ? " (in " + site.DeclaringType?.Name + "." + site.Name + ")" : ""));
        }
    }
}
