using System;
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Configuration;
using UnityEngine;
using Xunit;

// Harmony's patches and the game's objects are global: the tests run one at a time and share them.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The plug-in, started once for the whole run as the example starts it, and the example's
/// commands.
/// </summary>
static class Play
{
    public static readonly BaseUnityPlugin Plugin;
    public static readonly string ConfigPath = Path.Combine(Paths.ConfigPath, "Dravonix.DontBlink.cfg");
    public static readonly string FirstConfig, FirstOutput;

    static Play()
    {
        if (Directory.Exists(Paths.ConfigPath)) Directory.Delete(Paths.ConfigPath, true);
        Plugin = Game.Start().Single();
        FirstConfig = File.ReadAllText(ConfigPath);
        FirstOutput = Run("wait 0.1");
    }

    /// <summary>
    /// Runs the example's commands and returns what they print.
    /// </summary>
    public static string Run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        Game.Out = output;
        foreach (string command in commands) Game.Run(command);
        return output.ToString();
    }

    /// <summary>
    /// Sets settings for one test; disposing puts their old values back.
    /// </summary>
    public static IDisposable Set<T>(T value, params string[] keys)
    {
        ConfigEntry<T>[] entries = keys.Select(key => Plugin.Config.Bind("DontBlink", key, value, "")).ToArray();
        T[] old = entries.Select(e => e.Value).ToArray();
        foreach (ConfigEntry<T> entry in entries) entry.Value = value;
        return new Undo(() => { for (int i = 0; i < entries.Length; i++) entries[i].Value = old[i]; });
    }

    public static IDisposable Calm(float seconds) => Set(seconds, "Blink Interval Calm Min", "Blink Interval Calm Max");

    /// <summary>
    /// Stops the enemies that a test has put in the scene.
    /// </summary>
    public static void Gone<T>() where T : MonoBehaviour
    {
        foreach (T enemy in UnityEngine.Object.FindObjectsByType<T>(FindObjectsSortMode.None)) enemy.enabled = false;
    }

    sealed class Undo : IDisposable
    {
        readonly Action undo;
        public Undo(Action undo) { this.undo = undo; }
        public void Dispose() => undo();
    }
}
