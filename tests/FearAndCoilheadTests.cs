/*
 * xUnit tests of the experimental fear and Coilhead blink settings, each run in a fresh scene with
 * its settings held by using.
 */
using Xunit;

public class FearAndCoilheadTests
{
    [Fact]
    public void FearBlinksByItsSettingAndNotWithinTheCooldown()
    {
        using var calm = Play.Calm(20f);
        using var cooldown = Play.Set(3f, "Blink Exp Fear Internal Cooldown");
        Game.Scene();
        // Before Fear Use is set to 2, fear 1 at 0.5 s brings no blink.
        Assert.DoesNotContain("eyes closed", Play.Run("wait 0.5", "fear 1", "wait 0.5"));
        using var use = Play.Set(2, "Blink Exp Fear Use");
        Assert.Contains("eyes closed", Play.Run("fear 0.5", "wait 2"));
        // A second fear inside the 3 s cooldown brings no blink.
        Assert.DoesNotContain("eyes closed", Play.Run("fear 0.5", "wait 1"));
    }

    [Fact]
    public void CoilheadModeBlinksOnlyWhenASightingEnds()
    {
        using var calm = Play.Calm(20f);
        using var mode = Play.Set(true, "Blink Exp Coilhead Activation");
        Game.Scene();
        try
        {
            string idle = Play.Run("wait 30");
            Assert.DoesNotContain("eyes closed", idle);
            // After 30 s with no sighting, the meter's alpha is 0.00.
            Assert.EndsWith("alpha 0.00", idle.Trim());
            Assert.DoesNotContain("eyes closed", Play.Run("coil", "wait 2", "turn", "wait 4.5"));
            // The blink comes between 4.5 and 5.5 s after turning away ends the sighting.
            Assert.Contains("eyes closed", Play.Run("wait 1"));
        }
        finally { Play.Gone<SpringManAI>(); }
    }

    [Fact]
    public void OnlyASeenGhostGirlStartsASighting()
    {
        using var calm = Play.Calm(20f);
        using var mode = Play.Set(true, "Blink Exp Coilhead Activation");
        Game.Scene();
        try
        {
            // The same steps run twice, and only the girl that is not hidden leads to a blink.
            Assert.DoesNotContain("eyes closed", Play.Run("girl hidden", "wait 1", "turn", "wait 6"));
            Assert.Contains("eyes closed", Play.Run("girl", "wait 1", "turn", "wait 6"));
        }
        finally { Play.Gone<DressGirlAI>(); }
    }
}
