using UnityEngine;

namespace SelbeRix.Utils
{
    /// <summary>
    /// The SDK's logging front: forwards to UnityEngine.Debug.
    /// </summary>
    public static class Debugger
    {
        public static void LogD(object msg)
        {
            Debug.Log(msg);
        }

        public static void LogDWarning(object msg)
        {
            Debug.LogWarning(msg);
        }

        public static void LogDError(object msg)
        {
            Debug.LogError(msg);
        }

        public static void LogDFormat(string format, params object[] args)
        {
            Debug.Log(string.Format(format, args));
        }

        /// <summary>
        /// Turns the log of an SDK module ("ads", "fb") on or off. The modules here are stand-ins
        /// that log nothing of their own, so this only notes the change.
        /// </summary>
        public static void SetLogEnable(string tag, bool on)
        {
            Debug.Log("[log] " + tag + (on ? " on" : " off"));
        }
    }
}
