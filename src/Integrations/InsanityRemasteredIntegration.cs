/*
 * Holds the latest insanity level, which a Harmony postfix on InsanityRemastered's player update
 * copies here.
 */
using HarmonyLib;
namespace DontBlink.Integrations
{
    class InsanityRemasteredIntegration
    {
        public static float ir_InsanityLevel { get; private set; }

        static void IRUpdate(float ___InsanityLevel)
        {
            ir_InsanityLevel = ___InsanityLevel;
        }
    }
}
