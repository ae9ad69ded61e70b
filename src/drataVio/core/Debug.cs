/*
 * Routes the game's log calls to UnityEngine.Debug under the same names, so code in drataVio.core
 * that calls Debug reaches this class.
 */
using System;

namespace drataVio.core
{
    // The game's log calls, handed on to the engine's log.
    public static class Debug
    {
        public static void Log(string msg)
        {
            UnityEngine.Debug.Log(msg);
        }

        public static void LogWarning(string msg)
        {
            UnityEngine.Debug.LogWarning(msg);
        }

        public static void LogException(Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }

        public static void LogException(string message, Exception e)
        {
            // The message becomes a new outer exception with e as its InnerException, so the log
            // shows both.
            UnityEngine.Debug.LogException(new Exception(message, e));
        }
    }
}
