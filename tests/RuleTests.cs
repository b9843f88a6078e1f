/*
 * Checks rules the game rests on. Over twelve rounds it checks how the target and each level's
 * number and colour ranges grow. It also checks how GameActions pads the clock and which saved
 * values SaveGame.Reset keeps.
 */
using System.Linq;
using Xunit;

/// <summary>The rules that the game's jobs rest on.</summary>
public class RuleTests : PlayerTests
{
    [Fact]
    public void TargetAccumulatesAndEachLevelSetsItsNumbersAndColours()
    {
        Run("tap Start");
        GameActions game = Find<GameActions>();
        Boxer boxer = Find<Boxer>();
        int target = 50;
        for (int level = 1; level <= 12; level++)
        {
            // Exactly the target is enough.
            game.SetScore(50 + 25 * (level - 1));
            // Passes only if SetScore adds to the running score. At level 2, 50 + 75 reaches
            // exactly the target of 125, which then grows by 50 + 25 × 2 to 225.
            target += 50 + 25 * level;
            Assert.Contains("Target: " + target + "\n", Run("wait 31"));
            // Checked after round level ends, so these values are for level + 1: finishing level 5
            // gives numbers up to 6.
            Assert.Equal(level < 5 ? 4 : level < 9 ? 6 : level < 12 ? 8 : 10, game.maxNumber);
            Assert.Equal(level < 2 ? 6 : level < 4 ? 7 : level < 6 ? 8 : 9, boxer.ColorCount);
        }
    }

    [Fact]
    public void TimeIsPaddedToThreeDigits()
    {
        // These are the zeros put in front of the seconds: 9 becomes 009, and 100 needs none.
        Assert.Equal(new[] { "00", "00", "0", "0", "" },
            new[] { 0, 9, 10, 99, 100 }.Select(GameActions.GetTimeExtraZero));
    }

    [Fact]
    public void SavedGameLoadsBackAndResetKeepsOnlyBestScoreMaxNumberAndLevel()
    {
        new SaveGame { HighScore = 7, MaxNumber = 6, LevelId = 2, GamePoint = 40, GameTimeCount = 12, GameMaxNumber = 6,
            GameLevelId = 2, IsSavedGame = true, IsMute = true, LastChanceUsed = true }.Save();
        SaveGame saved = new SaveGame().Load();
        Assert.Equal((7, 6, 2, 40, 12, 6, 2, true, true, true), (saved.HighScore, saved.MaxNumber, saved.LevelId,
            saved.GamePoint, saved.GameTimeCount, saved.GameMaxNumber, saved.GameLevelId, saved.IsSavedGame, saved.IsMute, saved.LastChanceUsed));

        saved.Reset();
        SaveGame reset = new SaveGame().Load();
        Assert.Equal((7, 6, 2, 0, 0, 0, 0, false, false, false), (reset.HighScore, reset.MaxNumber, reset.LevelId,
            reset.GamePoint, reset.GameTimeCount, reset.GameMaxNumber, reset.GameLevelId, reset.IsSavedGame, reset.IsMute, reset.LastChanceUsed));
    }
}
