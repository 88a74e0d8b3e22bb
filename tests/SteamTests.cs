/*
 * Checks that steam, with Blink Steam Affected on, closes the eyes within 3 seconds of an 8 second
 * calm countdown and turns the meter yellow. It also checks that the repair, far and endround
 * commands, or the setting turned off, keep that from happening.
 */
using UnityEngine;
using Xunit;

public class SteamTests
{
    [Fact]
    public void SteamSpeedsUpTheCountdownAndTurnsTheMeterYellow()
    {
        using var calm = Play.Calm(8f);
        using var steam = Play.Set(true, "Blink Steam Affected");
        Game.Scene();
        string inSteam = Play.Run("steam", "wait 3");
        Assert.Contains("eyes closed", inSteam);
        Assert.Contains("RGBA(1.000, 1.000, 0.000, 1.000)", inSteam);
    }

    [Theory]
    [InlineData("repair", true)]
    [InlineData("far", true)]
    [InlineData("endround", true)]
    [InlineData("wait 0", false)]
    public void SteamLeavesTheCountdownAlone(string command, bool affected)
    {
        using var calm = Play.Calm(8f);
        using var steam = Play.Set(affected, "Blink Steam Affected");
        Game.Scene();
        Play.Run("steam", command);
        // For the far case, each valve is moved to x 10.5 before the 3 second wait.
        if (command == "far")
            foreach (SteamValveHazard valve in Object.FindObjectsByType<SteamValveHazard>(FindObjectsSortMode.None))
                valve.transform.position = new Vector3(10.5f, 0f, 0f);
        Assert.DoesNotContain("eyes closed", Play.Run("wait 3"));
    }
}
