/*
 * xUnit tests of the settings file and of the calm blink timing, run against the loaded plug-in.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BepInEx;
using Xunit;

public class BlinkingTests
{
    /// <summary>
    /// Same GUID as the plug-in, so its Config, whose path is built from the GUID, opens the same
    /// settings file.
    /// </summary>
    [BepInPlugin("Dravonix.DontBlink", "Don't Blink", "1.1.1")]
    class NextStart : BaseUnityPlugin { }

    [Fact]
    public void FirstStartWritesEverySettingWithItsDefault()
    {
        string[] settings = Play.FirstConfig.Split('\n').Where(l => l.Contains(" = ") && !l.StartsWith("#")).ToArray();
        Assert.Equal(24, settings.Length);
        Assert.Contains("Blink Interval Calm Min = 5", settings);
        Assert.Contains("Blink Duration Calm Min = 0.25", settings);
        Assert.Contains("Blink Manual Key = C", settings);
        Assert.Contains("Blink Exp Coilhead Activation = False", settings);
    }

    [Fact]
    public void ValueEditedInTheFileIsUsedWhenBindingAgain()
    {
        string text = File.ReadAllText(Play.ConfigPath);
        // Both calm bounds are set to 2 in the file, so a blink must come by 2.6 s; the finally
        // rebinds Play.Plugin's config and restores the original text.
        File.WriteAllText(Play.ConfigPath, Regex.Replace(text, "Blink Interval Calm (Min|Max) = .*", "Blink Interval Calm $1 = 2"));
        MethodInfo getConfig = Play.Plugin.GetType().Assembly.GetType("DontBlink.Utils.ConfigSettings").GetMethod("GetConfig");
        getConfig.Invoke(null, new object[] { new NextStart() });
        try
        {
            Game.Scene();
            Assert.Contains("eyes closed", Play.Run("wait 2.6"));
        }
        finally
        {
            getConfig.Invoke(null, new object[] { Play.Plugin });
            File.WriteAllText(Play.ConfigPath, text);
        }
    }

    [Fact]
    public void BlinksWhenTheCalmIntervalHasRunOutAndNotBefore()
    {
        using var calm = Play.Calm(3f);
        Game.Scene();
        // With a 3 s calm interval nothing prints before 2.9 s, and the next second holds a full
        // blink, closed then open.
        Assert.DoesNotContain("eyes", Play.Run("wait 2.9"));
        string blink = Play.Run("wait 1");
        Assert.Contains("eyes closed", blink);
        Assert.Contains("eyes open", blink);
    }
}
