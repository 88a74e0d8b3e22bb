/*
 * xUnit tests of the InsanityRemastered link: one loads the mod from the late folder and checks
 * that its level drives the blinks, and one checks patches on an assembly whose PlayerPatcher
 * lacks the patched method.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using BepInEx.Bootstrap;
using HarmonyLib;
using Xunit;

public class InsanityRemasteredTests
{
    [Fact]
    public void ItsInsanityDrivesTheBlinksOnceLoaded()
    {
        using var calm = Play.Calm(20f);
        using var insane = Play.Set(2f, "Blink Interval Insanity Min", "Blink Interval Insanity Max");
        Assembly mod = Chainloader.LoadPlugins(Path.Combine(AppContext.BaseDirectory, "late")).Single().GetType().Assembly;
        try
        {
            // The mod's level is set to 200 before the scene is built, through reflection on its
            // private static field.
            mod.GetType("InsanityRemastered.PlayerPatcher").GetField("InsanityLevel", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 200f);
            Game.Scene();
            // Once the mod is loaded, the status shows the player's level as 0.0 out of a maximum
            // of 200.
            Assert.Contains("insanity 0.0/200", Play.Run("wait 0.1"));
            Assert.Contains("eyes closed", Play.Run("wait 21"));
            // With both insanity bounds at 2 s, the next blink comes within 3 s, at 200.0/200.
            string next = Play.Run("wait 3");
            Assert.Contains("eyes closed", next);
            Assert.Contains("insanity 200.0/200", next);
        }
        finally
        {
            // Keeps the rest of the run free of the mod.
            Harmony harmony = new Harmony("tests");
            harmony.UnpatchAll("InsanityRemastered");
            harmony.UnpatchAll("DontBlinkInsanityRemastered");
            Play.Plugin.GetType().GetProperty("has_insanity_remastered").SetValue(null, false);
        }
    }

    [Fact]
    public void AVersionWithoutTheUpdateMethodLoadsWithoutThrowing()
    {
        AssemblyBuilder mod = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("InsanityRemastered.Older"), AssemblyBuilderAccess.Run);
        // An empty PlayerPatcher with no _Update; the test passes if CheckAssemblyPatches does not
        // throw.
        mod.DefineDynamicModule("InsanityRemastered.Older").DefineType("PlayerPatcher").CreateType();
        Type integrator = Play.Plugin.GetType().Assembly.GetType("DontBlink.Integrations.ModIntegrator");
        try { integrator.GetMethod("CheckAssemblyPatches").Invoke(null, new object[] { mod }); }
        finally { Play.Plugin.GetType().GetProperty("has_insanity_remastered").SetValue(null, false); }
    }
}
