// Stand-in for the InsanityRemastered mod: a plug-in whose PlayerPatcher._Update runs after each
// update of the player and keeps its own InsanityLevel (0 to 200), rising steadily with game time
// while the local player is alive. Only what DontBlink looks up by name.
using System;
using System.Runtime.CompilerServices;
using BepInEx;
using GameNetcodeStuff;
using HarmonyLib;
using UnityEngine;

namespace InsanityRemastered
{
    [BepInPlugin("InsanityRemastered", "InsanityRemastered", "1.0.0")]
    class InsanityRemasteredBase : BaseUnityPlugin
    {
        void Awake() =>
            new Harmony("InsanityRemastered").Patch(AccessTools.Method(typeof(PlayerControllerB), "Update"), postfix: new HarmonyMethod(typeof(PlayerPatcher), "_Update"));
    }

    static class PlayerPatcher
    {
        static float InsanityLevel;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void _Update(PlayerControllerB __instance)
        {
            if (__instance == GameNetworkManager.Instance.localPlayerController && !__instance.isPlayerDead)
                InsanityLevel = Math.Min(InsanityLevel + 2f * Time.deltaTime, 200f);
        }
    }
}
