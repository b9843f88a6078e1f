using System.Linq;
using System.Text.RegularExpressions;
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
        Assert.All(Board(screen), row => Assert.Matches("^(([A-F][1-4]|Xx) ){5}([A-F][1-4]|Xx)$", row));
        for (int column = 0; column < 6; column++)
            for (int row = 0; row < 7; row++)
                Assert.Equal((column, row), (Program.BoxAt(column, row).col, Program.BoxAt(column, row).row));
        Assert.All(Find<Boxer>().containers, c => Assert.Equal(c.row * 6 + c.col, c.index));
    }

    [Fact]
    public void PathOfTouchingBubblesOfOneColourIsSummedScoredAndRefilledFromAbove()
    {
        Run("tap Start");
        Paint(0, 6, "A1");
        Paint(1, 6, "A2");
        Paint(1, 5, "A3");

        Assert.Contains("Sum: 3\n", Run("press 0,6", "move 1,6"));
        Assert.Contains("Sum: 6\n", Run("move 1,5"));
        Assert.Equal(3, Object.FindObjectsOfType<LineRenderer>().Length);
        string released = Run("release");
        string refilled = Run("wait 1");

        Assert.Contains("Score: 6\n", released);
        Assert.Equal(3, Regex.Matches(released + refilled, "bubble").Count);
        Assert.Empty(Object.FindObjectsOfType<LineRenderer>());
        Assert.Equal(42, Object.FindObjectsOfType<Box>().Length);
        Assert.All(Board(refilled), row => Assert.Equal(6, row.Split(' ').Count(cell => cell != "..")));
        for (int column = 0; column < 6; column++)
            for (int row = 0; row < 7; row++)
                Assert.Equal((column, row), (Program.BoxAt(column, row).col, Program.BoxAt(column, row).row));
    }

    [Fact]
    public void DragOverEmptySpaceLeavesTheNextPathWorking()
    {
        Run("tap Start", "press 9,9", "move 9,8", "release");
        Paint(0, 6, "A1");
        Paint(1, 6, "A2");

        Assert.Contains("Score: 3\n", Run("press 0,6", "move 1,6", "release"));
    }
}
