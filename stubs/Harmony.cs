// Stand-in for the overload Harmony.PatchAll(Type) of the loader's own Harmony fork, absent from
// Lib.Harmony: it hands the class on to Lib.Harmony's class processor.
using System;

namespace HarmonyLib
{
    public static class HarmonyPatchAllType
    {
        public static void PatchAll(this Harmony harmony, Type type) => harmony.CreateClassProcessor(type).Patch();
    }
}
