/*
 * Wraps one BepInEx log source shared by the plugin. CreateLogger must run before Log, Warn or
 * Error, since they use the source it stores.
 */
using BepInEx.Logging;

namespace DontBlink.Utils
{
    class BlinkLogger
    {
        static ManualLogSource mls { get; set; }

        public static void CreateLogger(string source)
        {
            mls = BepInEx.Logging.Logger.CreateLogSource(source);
        }

        public static void Log(object message)
        {
            mls.LogInfo(message);
        }

        public static void Warn(object message)
        {
            mls.LogWarning(message);
        }

        public static void Error(object message)
        {
            mls.LogError(message);
        }
    }
}
