/*
 * Plays the game scene through text commands given to Program.Run and checks the screen text each
 * command returns, the scene's objects and the saved preferences. The commands tap a button,
 * press, move and release a touch on a column,row cell, wait some seconds, or pause. Each test
 * opens on a fresh start screen from PlayerTests, so most begin with tap Start. Paint then fixes
 * chosen bubbles so that a path's sum is known in advance. Cells run over columns 0–5 and rows
 * 0–6, with row 6 at the bottom, and each board row prints indented by two spaces.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>The game scene, played through its buttons and touches.</summary>
public class GameTests : PlayerTests
{
    [Fact]
    public void BoardOpensWithSevenRowsOfSixBubblesEachKnowingItsCell()
    {
        string screen = Run("tap Start");

        Assert.Contains("Score: 0\nTime: 030\nTarget: 50\n", screen);
        // Level 1 allows six colours, A to F, and numbers 1 to 4, so any other cell text fails the
        // match.
        Assert.All(Board(screen), row => Assert.Matches("^(([A-F][1-4]|Xx) ){5}([A-F][1-4]|Xx)$", row));
        AssertEachBubbleKnowsItsCell();
        // Containers are numbered row by row: the one at column 3, row 2 has index 2 × 6 + 3 = 15.
        Assert.All(Find<Boxer>().containers, c => Assert.Equal(c.row * 6 + c.col, c.index));
    }

    [Fact]
    public void PathOfTouchingBubblesOfOneColourIsSummedScoredAndRefilledFromAbove()
    {
        Run("tap Start");
        Paint(0, 6, "A1");
        Paint(1, 6, "A2");
        Paint(1, 5, "A3");

        // A1 then A2 sums to 1 + 2 = 3, and the move up to A3 at column 1, row 5 brings it to 6.
        Assert.Contains("Sum: 3\n", Run("press 0,6", "move 1,6"));
        Assert.Contains("Sum: 6\n", Run("move 1,5"));
        // Three line renderers stand while the three-bubble path is held, and none remain once it
        // is released.
        Assert.Equal(3, Object.FindObjectsOfType<LineRenderer>().Length);
        string released = Run("release");
        string refilled = Run("wait 1");

        Assert.Contains("Score: 6\n", released);
        Assert.Equal(3, Regex.Matches(released + refilled, "bubble").Count);
        Assert.Empty(Object.FindObjectsOfType<LineRenderer>());
        // 42 = 6 columns × 7 rows: each popped bubble is replaced, and after the refill no row has
        // an empty ".." cell.
        Assert.Equal(42, Object.FindObjectsOfType<Box>().Length);
        Assert.All(Board(refilled), row => Assert.Equal(6, row.Split(' ').Count(cell => cell != "..")));
        AssertEachBubbleKnowsItsCell();

        // A new drag begun while the last path's bubbles are still popping makes a path of its own.
        foreach ((int column, int row) in new[] { (0, 6), (1, 6), (2, 6), (2, 5), (1, 5), (0, 5) })
            Paint(column, row, "A1");
        Paint(4, 6, "B1");
        Paint(5, 6, "B2");
        Run("press 0,6", "move 1,6", "move 2,6", "move 2,5", "move 1,5", "move 0,5", "release");
        Assert.Contains("Sum: 3\n", Run("press 4,6", "move 5,6"));
        // 6 from the first path, 6 from the six A1s and 3 from B1 plus B2 give 15.
        Assert.Contains("Score: 15\n", Run("release", "wait 1"));
        Assert.Equal(42, Object.FindObjectsOfType<Box>().Length);
    }

    [Fact]
    public void DragOverEmptySpaceLeavesTheNextPathWorking()
    {
        Run("tap Start", "press 9,9", "move 9,8", "release");

        Assert.Contains("Score: 3\n", ScorePathOfThree());
    }

    [Fact]
    public void PathRefusesWhatTheRulesForbidAndAMultiplierMultipliesWhatFollowsIt()
    {
        Run("tap Start");
        Paint(0, 6, "A1");
        Paint(1, 6, "A2");
        Paint(2, 6, "B3");
        Paint(3, 6, "A4");
        // Another colour, a bubble already in the path, and one that doesn't touch the last.
        Run("press 0,6", "move 1,6", "move 2,6", "move 0,6");
        // B3, then 0,6, then A4 at column 3 are each refused in turn, so the sum stays 1 + 2 = 3.
        Assert.Contains("Sum: 3\n", Run("move 3,6"));
        Assert.Contains("Score: 3\n", Run("release", "wait 1"));

        Paint(0, 6, "A3");
        Paint(1, 6, "A4");
        Paint(2, 6, "Xx");
        Paint(2, 5, "Xx");
        Paint(3, 6, "B5");
        Paint(4, 6, "B1");
        // A second multiplier, then more than one bubble after the multiplier.
        Run("press 0,6", "move 1,6", "move 2,6", "move 2,5", "move 3,6");
        // 35 fits 3 + 4 = 7, then 7 × 5 × 1 for the B bubbles after the multipliers. The B bubbles
        // also show that the colour may change past a multiplier.
        Assert.Contains("Sum: 35\n", Run("move 4,6"));
        string scored = Run("release", "wait 1");
        Assert.Contains("Score: 38\n", scored);
        Assert.Contains("bonus", scored);

        // A path that starts on a multiplier, one made while paused, and a single bubble score nothing.
        Paint(0, 6, "Xx");
        Paint(1, 6, "A1");
        Run("press 0,6", "move 1,6", "release", "tap Pause");
        Paint(0, 6, "A1");
        Run("press 0,6", "move 1,6", "release", "tap Resume");
        string unscored = Run("press 0,6", "move 9,9", "release", "wait 1");
        // 38 is the 3 from the first path plus 35, and none of the three later paths adds to it or
        // pops a bubble.
        Assert.Contains("Score: 38\n", unscored);
        Assert.DoesNotContain("bubble", unscored);
    }

    [Fact]
    public void ClockCountsDownAndTheLevelGoesUpWhenTheRoundEndsOnTarget()
    {
        Run("tap Start");
        Assert.Contains("Time: 029\n", Run("wait 1"));
        for (int column = 0; column < 6; column++)
            Paint(column, 6, "A4");
        Paint(5, 5, "Xx");
        Paint(4, 5, "B4");
        // Row 6 holds six A4s, then the path climbs to the Xx at column 5, row 5 and turns left to
        // B4.
        Run("press 0,6", "move 1,6", "move 2,6", "move 3,6", "move 4,6", "move 5,6", "move 5,5", "move 4,5");
        // 6 × 4 = 24, multiplied by the B4 after the multiplier: 24 × 4 = 96.
        Assert.Contains("Score: 96\n", Run("release"));

        // Waiting 26 more leaves 3 seconds. With the target of 50 already met, the clock shows no
        // red and no alarm sounds.
        string lastSeconds = Run("wait 26");
        Assert.DoesNotContain("alarm", lastSeconds);
        Assert.DoesNotContain("(red)", lastSeconds);
        // Four more seconds end the round, and the next one starts at 30 with a target of 50 + 75
        // = 125.
        Assert.Contains("Time: 030\nTarget: 125\n", Run("wait 4"));
    }

    [Fact]
    public void RoundEndingShortOfTheTargetIsGameOverWithTheBestScoreSaved()
    {
        Run("tap Start");
        ScorePathOfThree();
        // With 3 seconds left and only 3 of the 50 points, the clock turns red and the alarm
        // sounds.
        string lastSeconds = Run("wait 27");
        Assert.Matches("Time: 00[1-4] \\(red\\)", lastSeconds);
        Assert.Contains("alarm", lastSeconds);

        string over = Run("wait 4");
        // A score of 3 falls short of 50, so the round ends in game over, and as the first score
        // of the run it is also the best one saved.
        Assert.Contains("GO_Score: 3\nGO_BestScore: 3\n", over);
        Assert.Contains("buttons: Pause, SecondChance, TapToContinue\n", over);
        Assert.Equal(3, new SaveGame().Load().HighScore);
        string continued = Run("tap TapToContinue");
        Assert.Contains("Score: 0\n", continued);
        Assert.Contains("buttons: Pause, Home, NewGame\n", continued);
        string fresh = Run("tap NewGame");
        Assert.Contains("Score: 0\nTime: 030\nTarget: 50\nbuttons: Pause\n", fresh);
    }

    [Fact]
    public void SecondChancePlaysTheVideoAndGoesOnForFifteenSecondsOncePerRun()
    {
        Run("tap Start");
        ScorePathOfThree();
        Run("wait 31");
        string resumed = Run("tap SecondChance");
        Assert.Contains("HandleRewardBasedVideoRewarded event received for 1 Reward", resumed);
        // The score of 3 carries over and the clock goes on from 15.
        Assert.Contains("Score: 3\nTime: 015\nTarget: 50\nbuttons: Pause\n", resumed);
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());

        // A second game over in the same run offers no second chance.
        Assert.Contains("buttons: Pause, Home, NewGame\n", Run("wait 16"));
        Assert.False(new SaveGame().Load().LastChanceUsed);
        Assert.Contains("HighScore: 3\n", Run("tap Home"));

        // A run that ends after its second chance without another game over leaves the next run its own.
        Run("tap Start", "wait 31", "tap SecondChance");
        // Program.Start relaunches the player mid-round on the same preferences file.
        Program.Start();
        Assert.Contains("buttons: Pause, SecondChance, TapToContinue\n", Run("tap Start", "wait 31"));
    }

    [Fact]
    public void PauseStopsTheClockShowsTheScoresSavesTheGameAndMutes()
    {
        // A best score of 120 is saved before the run, so the pause panel shows it beside the
        // current 3.
        new SaveGame { HighScore = 120 }.Save();
        Run("tap Start");
        ScorePathOfThree();
        string paused = Run("tap Pause");
        Assert.Contains("PS_Score: 3\nPS_BestScore: 120\n", paused);
        Assert.Contains("buttons: Pause, Resume, Sound [Sprites/SoundOn]\n", paused);
        // Pausing saves the round: its score of 3 and the flag that a game is saved.
        Assert.Equal((3, true), (new SaveGame().Load().GamePoint, new SaveGame().Load().IsSavedGame));
        string time = Regex.Match(paused, "Time: \\d+").Value;
        Assert.Contains(time, Run("wait 5"));

        Assert.Contains("Sound [Sprites/SoundOff]", Run("tap Sound"));
        Assert.Equal(0, AudioListener.volume);
        Assert.True(new SaveGame().Load().IsMute);
        Assert.Contains("Sound [Sprites/SoundOn]", Run("tap Sound"));
        Assert.DoesNotContain("PS_Score", Run("tap Resume"));
        Assert.DoesNotContain(time, Run("wait 1"));
        Assert.Contains("PS_Score: 3\n", Run("pause"));
    }

    [Fact]
    public void BannerShowsAndAVideoWithNoFillIsLoadedNineTimesThenNoSecondChanceIsOffered()
    {
        // NoFill lives on the shared Instance, which the PlayerTests constructor does not reset,
        // so the finally block clears it for the tests that follow.
        RewardBasedVideoAd.Instance.NoFill = true;
        try
        {
            string loads = Run("tap Start") + Run("wait 1");
            Assert.Contains("Banner ad shown at the Bottom", loads);
            // Start and the first second together see exactly nine failed loads, and the next
            // second sees none.
            Assert.Equal(9, Regex.Matches(loads, "FailedToLoad event received").Count);
            Assert.DoesNotContain("FailedToLoad", Run("wait 1"));
            Assert.Contains("buttons: Pause, Home, NewGame\n", Run("wait 30"));
        }
        finally
        {
            RewardBasedVideoAd.Instance.NoFill = false;
        }
    }

    static void AssertEachBubbleKnowsItsCell()
    {
        for (int column = 0; column < 6; column++)
            for (int row = 0; row < 7; row++)
                Assert.Equal((column, row), (Program.BoxAt(column, row).col, Program.BoxAt(column, row).row));
    }

    /// <summary>Drags the bottom-left bubble and its neighbour, painted A1 and A2, for 3 points.</summary>
    static string ScorePathOfThree()
    {
        Paint(0, 6, "A1");
        Paint(1, 6, "A2");
        return Run("press 0,6", "move 1,6", "release");
    }
}
