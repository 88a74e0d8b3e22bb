/*
 * Checks the printed blink meter: ten full cells at the start, draining as the calm countdown
 * runs, and a placement that follows its show and parent settings. Settings come from disposable
 * Play.Set scopes that restore the old values.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

public class MeterTests
{
    [Fact]
    public void MeterStartsFullInGreenAndDrainsCellByCell()
    {
        Assert.Contains("HUD: blink meter under PlayerInfo at (-340, 60)", Play.FirstOutput);
        Assert.Contains("meter [▓▓▓▓▓▓▓▓▓▓] RGBA(0.00", Play.FirstOutput);

        using var calm = Play.Calm(10f);
        Game.Scene();
        // With a 10 second calm interval, 5 seconds leaves five filled and five empty cells, with
        // red and green both near 0.5.
        Match half = Regex.Match(Play.Run("wait 5"), @"meter \[(▓*)(░*)\] RGBA\(([\d.]+), ([\d.]+)");
        Assert.Equal(5, half.Groups[1].Length);
        Assert.Equal(5, half.Groups[2].Length);
        Assert.InRange(float.Parse(half.Groups[3].Value, CultureInfo.InvariantCulture), 0.4f, 0.6f);
        Assert.InRange(float.Parse(half.Groups[4].Value, CultureInfo.InvariantCulture), 0.4f, 0.6f);
    }

    [Fact]
    public void MeterFollowsItsShowAndParentSettings()
    {
        using (Play.Set(false, "Blink Meter Show"))
        {
            Game.Scene();
            Assert.Contains("HUD: no blink meter", Play.Run("wait 0.1"));
        }
        using (Play.Set(true, "Blink Meter Old Parent"))
        {
            Game.Scene();
            Assert.Contains("HUD: blink meter under PTTIcon at (10, -105)", Play.Run("wait 0.1"));
        }
    }
}
