/*
 * Writes each debug message to Unity's console through UnityEngine.Debug.Log.
 */
namespace HyperCasualCore.Logging
{
    public static class Log
    {
        public static void Debug(string message)
        {
            UnityEngine.Debug.Log(message);
        }
    }
}
