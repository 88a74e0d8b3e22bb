/*
 * After each Ghost Girl update, and only when both coilhead mode and its girl option are on,
 * seeing the girl resets PlayerPatch's sight timer just as a Coil-Head sighting does.
 */
using DontBlink.Utils;
using GameNetcodeStuff;
using HarmonyLib;

namespace DontBlink.Patches
{
    [HarmonyPatch(typeof(DressGirlAI))]
    class GirlPatch
    {
        static PlayerControllerB local_player { get => GameNetworkManager.Instance.localPlayerController; }

        [HarmonyPatch("Update")]
        [HarmonyPostfix]
        static void UpdatePostPatch(DressGirlAI __instance, UnityEngine.SkinnedMeshRenderer[] ___skinnedMeshRenderers)
        {
            if (ConfigSettings.blink_exp_coilhead_active.Value == false) return;
            if (ConfigSettings.blink_exp_coilhead_active_allow_girl.Value == false) return;

            if (___skinnedMeshRenderers[0].gameObject.layer == 23) return;

            // The target point is 0.4 units above the girl's position, lower than the 1.6 used for
            // the Coil-Head.
            if (local_player.HasLineOfSightToPosition(__instance.transform.position + (UnityEngine.Vector3.up * 0.4F), 60, 60))
            {
                PlayerPatch.coilhead_sight_time_remaining = ConfigSettings.blink_exp_coilhead_active_duration.Value;
            }
        }
    }
}
