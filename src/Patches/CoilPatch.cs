/*
 * After each Coil-Head update, when coilhead mode is on and the local player can see a point 1.6
 * units above the enemy, PlayerPatch's sight timer is reset to the configured duration, which
 * keeps automatic blinking running.
 */
using DontBlink.Utils;
using GameNetcodeStuff;
using HarmonyLib;

namespace DontBlink.Patches
{
    [HarmonyPatch(typeof(SpringManAI))]
    class CoilPatch
    {
        static PlayerControllerB local_player { get => GameNetworkManager.Instance.localPlayerController; }

        [HarmonyPatch("Update")]
        [HarmonyPostfix]
        static void UpdatePostPatch(SpringManAI __instance)
        {
            if (ConfigSettings.blink_exp_coilhead_active.Value == false) return;

            // While the player is mid-blink, PlayerPatch's line-of-sight prefix returns false, so
            // a blink cannot refresh the timer.
            if (local_player.HasLineOfSightToPosition(__instance.transform.position + (UnityEngine.Vector3.up * 1.6f), 68, 60))
            {
                PlayerPatch.coilhead_sight_time_remaining = ConfigSettings.blink_exp_coilhead_active_duration.Value;
            }
        }
    }
}
