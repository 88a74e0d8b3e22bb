/*
 * Keeps a shared list of the level's steam valves. The list is filled by a scene search after
 * RoundManager sets valve times and emptied when props despawn at round end, and
 * PlayerPatch.IsInsideSteam walks it.
 */
using HarmonyLib;
using System.Collections.Generic;
using UnityEngine;

namespace DontBlink.Patches
{
    [HarmonyPatch(typeof(RoundManager))]
    class RoundPatch
    {
        public static List<SteamValveHazard> valves { get; private set; } = new List<SteamValveHazard>();

        [HarmonyPatch("SetSteamValveTimes")]
        [HarmonyPostfix]
        static void GetValves()
        {
            valves.Clear();
            valves.AddRange(Object.FindObjectsByType<SteamValveHazard>(FindObjectsSortMode.None));
        }

        [HarmonyPatch("DespawnPropsAtEndOfRound")]
        [HarmonyPostfix]
        static void ClearValves()
        {
            valves.Clear();
        }
    }
}
