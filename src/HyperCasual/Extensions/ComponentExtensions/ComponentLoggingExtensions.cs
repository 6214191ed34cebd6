/*
 * Logs lifecycle and custom messages through Unity's Debug log at message, warning or error level.
 * Each message is prefixed with the component's runtime type name, such as "Coin::Starting". The
 * lifecycle helpers pass fixed text to LogMessage with no arguments.
 */
using UnityEngine;

namespace HyperCasual.Extensions.ComponentExtensions
{
    public static class ComponentLoggingExtensions
    {
        public static void LogAwake(this Component component)
        {
            component.LogMessage("Waking Up");
        }
        
        public static void LogStart(this Component component)
        {
            component.LogMessage("Starting");
        }
        
        public static void LogDestroyed(this Component component)
        {
            component.LogMessage("Destroying");
        }
        
        public static void LogEnabled(this Component component)
        {
            component.LogMessage("Enabling");
        }
        
        public static void LogDisable(this Component component)
        {
            component.LogMessage("Disabling");
        }
        
        public static void LogInitialize(this Component component)
        {
            component.LogMessage("Initializing");
        }

        public static void LogError(this Component component, string format, params object[] args)
        {
            // The text is formatted first and then inserted as an argument, so braces in the
            // result are not read again. Literal braces in format itself must still be written as
            // {{ or }}, or string.Format throws FormatException.
            Debug.LogErrorFormat("{0}::{1}", component.GetType().Name, string.Format(format, args));
        }
        
        public static void LogWarning(this Component component, string format, params object[] args)
        {
            Debug.LogWarningFormat("{0}::{1}", component.GetType().Name, string.Format(format, args));
        }
        
        public static void LogMessage(this Component component, string format, params object[] args)
        {
            // GetType returns the runtime type, so a subclass logs under its own name, not the
            // declaring class's.
            Debug.LogFormat("{0}::{1}", component.GetType().Name, string.Format(format, args));
        }
    }
}
