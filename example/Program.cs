// The start: does the loader's part (the plug-ins in BepInEx/plugins under the folder it runs in)
// and the game's part (the scene, frames at 1/60 s, one typed command a line from standard input),
// and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Bootstrap;
using GameNetcodeStuff;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using static System.FormattableString;
using Object = UnityEngine.Object;

// Loads the plug-ins before the scene exists, so each plug-in's Awake runs while
// GameNetworkManager.Instance and HUDManager.Instance are still unset.
Game.Start();
// Runs one command per input line until standard input ends, when Console.ReadLine gives null.
for (string line; (line = Console.ReadLine()) != null;)
    Game.Run(line);

public static class Game
{
    /// <summary>
    /// Assignable, so all of Game's printed lines can go to a writer other than the console.
    /// </summary>
    public static TextWriter Out = Console.Out;

    static PlayerControllerB player => GameNetworkManager.Instance.localPlayerController;
    static HUDManager hud => HUDManager.Instance;
    /// <summary>
    /// Kept in a field because RoundManager, unlike the network manager and the HUD, has no static
    /// Instance to reach it by.
    /// </summary>
    static RoundManager round;
    /// <summary>
    /// eyesClosed is the last eye state printed by Frames, and hudStarted makes the HUD line print
    /// once per scene; Scene resets both.
    /// </summary>
    static bool eyesClosed, hudStarted;

    /// <summary>
    /// Game time to three decimals in the invariant culture, so 1.5 s gives [t=1.500]; Scene does
    /// not reset it.
    /// </summary>
    static string Stamp => Invariant($"[t={Time.time:0.000}]");

    /// <summary>
    /// The current HUD's meter, under its player-info canvas or its push-to-talk icon.
    /// </summary>
    static TextMeshProUGUI Meter => Object.FindObjectsByType<TextMeshProUGUI>(FindObjectsSortMode.None)
        .FirstOrDefault(t => t.transform.parent == hud.PTTIcon.transform || t.transform.parent == hud.PlayerInfo.canvasGroup.transform);

    public static List<BaseUnityPlugin> Start()
    {
        List<BaseUnityPlugin> plugins = Chainloader.LoadPlugins(Paths.PluginPath);
        Scene();
        return plugins;
    }

    /// <summary>
    /// Creates the scene: the network manager with the local player, the HUD and the round manager.
    /// </summary>
    public static void Scene()
    {
        // The network manager's Awake sets Instance first; the player is then made, its own Awake
        // runs, and only after that is it set as the local player.
        new GameObject("GameNetworkManager").AddComponent<GameNetworkManager>().localPlayerController = new GameObject("Player").AddComponent<PlayerControllerB>();
        new GameObject("HUDManager").AddComponent<HUDManager>();
        round = new GameObject("RoundManager").AddComponent<RoundManager>();
        eyesClosed = hudStarted = false;
    }

    public static void Run(string line)
    {
        // Runs of spaces are dropped, so a blank line does nothing and prints no status.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        try
        {
            switch (a[0])
            {
                case "wait": Frames(Number(a[1])); break;
                case "press":
                    Key key = Enum.Parse<Key>(a[1], true);
                    float held = Number(a[2]);
                    // The key goes down before the frames and up after them; the keyboard marks
                    // the press for the next frame, so the first stepped frame sees
                    // wasPressedThisFrame.
                    Keyboard.current.SetKey(key, true);
                    Frames(held);
                    Keyboard.current.SetKey(key, false);
                    break;
                case "menu": player.quickMenuManager.isMenuOpen = !player.quickMenuManager.isMenuOpen; break;
                case "insanity": player.insanityLevel = Number(a[1]); break;
                case "look":
                    Vector3 point = new Vector3(Number(a[1]), Number(a[2]), Number(a[3]));
                    Out.WriteLine($"line of sight to {point}: {player.HasLineOfSightToPosition(point)}");
                    break;
                case "die": player.KillPlayer(Vector3.zero); break;
                case "steam":
                    SteamValveHazard valve = new GameObject("SteamValveHazard").AddComponent<SteamValveHazard>();
                    valve.transform.position = player.transform.position + new Vector3(1f, 0f, 0f);
                    valve.BurstValve();
                    round.SetSteamValveTimes();
                    break;
                case "repair":
                    // Every valve this program has made is fixed, earlier scenes included, because
                    // FindObjectsByType returns every object ever created.
                    foreach (SteamValveHazard v in Object.FindObjectsByType<SteamValveHazard>(FindObjectsSortMode.None)) v.FixValve();
                    break;
                case "endround": round.DespawnPropsAtEndOfRound(); break;
                case "fear": player.JumpToFearLevel(Number(a[1])); break;
                case "coil": InFront<SpringManAI>(); break;
                case "girl":
                    DressGirlAI girl = InFront<DressGirlAI>();
                    if (a.Length > 1 && a[1] == "hidden") girl.skinnedMeshRenderers[0].gameObject.layer = 23;
                    break;
                // Reverses the facing, so (0, 0, 1) becomes (0, 0, -1) and an enemy placed in
                // front is now behind.
                case "turn": player.transform.forward = player.transform.forward * -1f; break;
                default: Out.WriteLine($"unknown command: {line}"); return;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Out.WriteLine($"unknown command: {line}");
            return;
        }
        // After each known command one status line: the screen image's alpha, the player's
        // insanity and its maximum, then the meter's text, colour and alpha, or no meter.
        Out.WriteLine(Invariant($"{Stamp} screen {hud.playerScreenTexture.canvasRenderer.GetAlpha():0.00} | insanity {player.insanityLevel:0.0}/{player.maxInsanityLevel:0} | ")
            + (Meter is TextMeshProUGUI meter ? Invariant($"meter {meter.text} {meter.color} alpha {meter.canvasRenderer.GetAlpha():0.00}") : "no meter"));
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// Puts an enemy 10 units in front of the player.
    /// </summary>
    static T InFront<T>() where T : MonoBehaviour
    {
        T enemy = new GameObject(typeof(T).Name).AddComponent<T>();
        enemy.transform.position = player.transform.position + player.transform.forward * 10f;
        return enemy;
    }

    static void Frames(float seconds)
    {
        // Seconds are rounded to whole 1/60 s frames: 2.6 s is 156 frames, and 0.02 s is 1.2, so 1
        // frame; zero or a negative value runs none.
        for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
        {
            Engine.Step(1f / 60);
            // Checked after the step, so the HUD line reports the meter only once the first
            // frame's Start methods have run.
            if (!hudStarted)
            {
                hudStarted = true;
                Out.WriteLine(Meter is TextMeshProUGUI meter ? $"{Stamp} HUD: blink meter under {meter.transform.parent.name} at {meter.rectTransform.anchoredPosition}" : $"{Stamp} HUD: no blink meter");
            }
            // An alpha under 0.5 counts as closed, so a fading screen flips state halfway through
            // its cross-fade; only changes are printed.
            bool closed = hud.playerScreenTexture.canvasRenderer.GetAlpha() < 0.5f;
            if (closed == eyesClosed) continue;
            eyesClosed = closed;
            Out.WriteLine($"{Stamp} eyes {(closed ? "closed" : "open")}");
        }
    }
}
