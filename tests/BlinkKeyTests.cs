/*
 * xUnit tests of the manual blink key: each test builds a fresh scene with Game.Scene and checks
 * the lines Play.Run prints for a series of commands, and using disposes the values from Play.Calm
 * and Play.Set when the test ends.
 */
using GameNetcodeStuff;
using UnityEngine;
using Xunit;

public class BlinkKeyTests
{
    [Fact]
    public void HoldingTheKeyKeepsTheEyesShutLowersInsanityAndSetsTheFixedInterval()
    {
        using var calm = Play.Calm(20f);
        using var insane = Play.Set(20f, "Blink Interval Insanity Min", "Blink Interval Insanity Max");
        Game.Scene();
        // While C is held the screen stays at alpha 0.00, and insanity falls from 25 to 21 over
        // the 2 s.
        Assert.Contains("screen 0.00 | insanity 21.0/50", Play.Run("insanity 25", "press C 2"));
        // Fixed interval at the last held frame's insanity (21/50): 14 - 10.5 * 0.42 = 9.6 s.
        Assert.DoesNotContain("eyes closed", Play.Run("wait 9"));
        Assert.Contains("eyes closed", Play.Run("wait 1.5"));
    }

    [Fact]
    public void TheKeyDoesNothingWithTheQuickMenuOpen()
    {
        using var calm = Play.Calm(20f);
        Game.Scene();
        Assert.DoesNotContain("eyes closed", Play.Run("menu", "press C 1"));
    }

    [Fact]
    public void NoLineOfSightDuringABlink()
    {
        using var calm = Play.Calm(20f);
        Game.Scene();
        PlayerControllerB other = new GameObject("OtherPlayer").AddComponent<PlayerControllerB>();
        Assert.Contains("line of sight to (0, 1, 10): True", Play.Run("wait 0.5", "look 0 1 10"));
        Assert.Contains("line of sight to (0, 1, 10): False", Play.Run("press C 0.05", "look 0 1 10"));
        // Only the local player's sight is cut; another player's check at the same point still
        // succeeds.
        Assert.True(other.HasLineOfSightToPosition(new Vector3(0f, 1f, 10f)));
        Assert.Contains("line of sight to (0, 1, 10): True", Play.Run("wait 1", "look 0 1 10"));
    }

    [Fact]
    public void DyingMidBlinkOpensTheEyesAndStopsTheCountdown()
    {
        using var calm = Play.Calm(3f);
        Game.Scene();
        // 0.02 s is one frame, which is enough for the death to print eyes open.
        Assert.Contains("eyes open", Play.Run("press C 0.5", "die", "wait 0.02"));
        Assert.Contains("line of sight to (0, 1, 10): True", Play.Run("look 0 1 10"));
        Assert.DoesNotContain("eyes closed", Play.Run("wait 20"));
    }
}
