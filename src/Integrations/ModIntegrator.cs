/*
 * Finds the InsanityRemastered assembly by the start of its full name, whether it loaded before or
 * after the plugin. It then marks the plugin to scale on it and attaches the IRUpdate postfix to
 * the private static _Update method of its PlayerPatcher type.
 */
using DontBlink.Utils;
using HarmonyLib;
using System;
using System.Reflection;

namespace DontBlink.Integrations
{
    class ModIntegrator
    {
        public static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            CheckAssemblyPatches(args.LoadedAssembly);
        }

        public static void CheckAssemblyPatches(Assembly assembly)
        {
            if (assembly.FullName.StartsWith("InsanityRemastered"))
            {
                BlinkLogger.Warn("InsanityRemastered found ! DontBlink will base its scaling on it instead of the base game.");
                DontBlinkBase.has_insanity_remastered = true;
                Harmony harmony = new Harmony("DontBlinkInsanityRemastered");
                Type[] types = assembly.GetTypes();
                for (int i = 0; i < types.Length; i++)
                {
                    // Only the first type named PlayerPatcher is considered, and the break ends
                    // the search whether or not the method was found.
                    if (types[i].Name == "PlayerPatcher")
                    {
                        // If the method is not found, nothing is patched.
                        MethodInfo update_method = types[i].GetMethod("_Update", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
                        HarmonyMethod update_postfix = new HarmonyMethod(typeof(InsanityRemasteredIntegration).GetMethod("IRUpdate", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy));
                        if (update_method != null)
                            harmony.Patch(update_method, null, update_postfix);
                        break;
                    }
                }
            }
        }
    }
}
