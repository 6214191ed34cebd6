/*
 * Passes analytics events, each a name plus key-value data, straight to PSDKWrapper.LogEvent
 * without changing them.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace HyperCasual.PsdkSupport
{
    /// <summary>
    /// Interface for the DeltaDNA's Analytics feature.
    /// </summary>
    public static class LogDNA
    {
        /// <summary>
        /// Log an analytic event.
        /// </summary>
        public static bool Send (string event_name, Dictionary<string, object> event_data)
        {
            // The returned bool is whatever LogEvent reports, and nothing here checks or logs it.
            return PSDKWrapper.LogEvent (event_name, event_data);
        }

        /// <summary>
        /// Prints out a log to the console given an event's data.
        /// </summary>
        [Conditional("DEBUG")]
        static void LogEventToConsole(string event_name, Dictionary<string, object> data) {
            var logString = new System.Text.StringBuilder();
            logString.AppendLine("#### DELTA DNA EVENT");
            logString.AppendFormat("Event Name::{0}", event_name);
            foreach (var pair in data) {
                logString.AppendFormat("\n{0}::{1}", pair.Key, pair.Value);
            }

            PSDKWrapper.NativeLog(logString.ToString());
        }
    }

}
