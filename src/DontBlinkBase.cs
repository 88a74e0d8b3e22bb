/*
 * Plugin entry point: on load it keeps the first instance, creates the shared logger and binds the
 * settings. It then checks every loaded assembly for InsanityRemastered and subscribes to later
 * loads. Last, it applies each patch class with one Harmony instance.
 */
using System;
using System.Reflection;
using BepInEx;
using DontBlink.Integrations;
using DontBlink.Patches;
using DontBlink.Utils;
using HarmonyLib;
using UnityEngine;

namespace DontBlink
{
    [BepInPlugin(PLUGIN_GUID, PLUGIN_NAME, PLUGIN_VERSION)]
    class DontBlinkBase : BaseUnityPlugin
    {
        readonly Harmony harmony = new Harmony(PLUGIN_GUID);

        static DontBlinkBase Instance { get; set; }

        const string PLUGIN_GUID = "Dravonix.DontBlink";
        const string PLUGIN_NAME = "Don't Blink";
        const string PLUGIN_VERSION = "1.1.1";

        public static bool has_insanity_remastered { get; set; }

        private void Awake()
        {
            if (Instance == null)
                Instance = this;

            // The logger is created first because the assembly check below can log a warning
            // through it.
            BlinkLogger.CreateLogger(PLUGIN_GUID);
            ConfigSettings.GetConfig(Instance);

            // The event catches assemblies loaded after this point, and the loop that follows
            // covers those already loaded.
            AppDomain.CurrentDomain.AssemblyLoad += ModIntegrator.CurrentDomain_AssemblyLoad;

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                ModIntegrator.CheckAssemblyPatches(assembly);
            }

            harmony.PatchAll(typeof(DontBlinkBase));
            harmony.PatchAll(typeof(PlayerPatch));
            harmony.PatchAll(typeof(HUDPatch));
            harmony.PatchAll(typeof(RoundPatch));
            harmony.PatchAll(typeof(CoilPatch));
            harmony.PatchAll(typeof(GirlPatch));
        }
    }
}
