using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new run of the player on saved preferences of its own: a fresh ad service, no
/// saved game, and the start screen open.
/// </summary>
public abstract class PlayerTests
{
    static readonly string prefs = Path.Combine(Path.GetTempPath(), "player-tests-" + System.Environment.ProcessId + ".txt");

    protected PlayerTests()
    {
        System.Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        File.Delete(prefs);
        foreach (FieldInfo handlers in typeof(RewardBasedVideoAd).GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
            .Where(f => typeof(System.Delegate).IsAssignableFrom(f.FieldType)))
            handlers.SetValue(RewardBasedVideoAd.Instance, null);
        Program.Start();
        Program.Screen();
    }

    protected static string Run(params string[] commands)
    {
        return string.Concat(commands.Select(Program.Run));
    }

    /// <summary>The board's rows as the screen shows them.</summary>
    protected static string[] Board(string screen)
    {
        return screen.Split('\n').Where(l => l.StartsWith("  ")).Select(l => l.Trim()).ToArray();
    }

    /// <summary>Gives the bubble in a cell a colour letter and a number, as "A3", or makes it a multiplier, "Xx".</summary>
    protected static void Paint(int column, int row, string bubble)
    {
        Box box = Program.BoxAt(column, row);
        int colour = bubble[0] - 'A', number = bubble[1] - '0';
        if (bubble == "Xx")
            box.GenerateNumber(0, 0, true, 0);
        else
        {
            box.SelectedColor = box.boxManager.colorList[colour];
            box.GenerateNumber(number, number + 1, false, colour);
        }
    }

    protected static T Find<T>()
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Single();
    }
}
