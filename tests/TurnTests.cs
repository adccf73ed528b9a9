/*
 * Checks how a turn is played: swipe letters and arrow presses each count as one step, a turn of
 * three steps hands control to the enemies, blocked steps are refused, dragging back takes a step
 * back, and hidden buttons ignore presses.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TurnTests
{
    [Fact]
    public void SwipeThroughThreeCellsPlaysOneTurnThenTheEnemies()
    {
        // From (3, 0), right, right, up ends at (5, 1); the third step finishes the turn, so the
        // label reads 3/3 and the enemy moves from (3, 3) to (4, 2).
        TestGame g = new TestGame().Run("play 1", "swipe rru");
        g.ShowsAt("PlayerContent", 5, 1);
        Assert.Contains("lblNumMove: \"3/3\"", g.Screen());
        g.ShowsAt("enemy", 4, 2);
        g.Run("swipe u");
        g.ShowsAt("PlayerContent", 5, 2);
        g.NoException();
    }

    [Fact]
    public void ThreeArrowPressesPlayOneTurn()
    {
        TestGame g = new TestGame().Run("play 1", "right", "right", "up");
        g.ShowsAt("PlayerContent", 5, 1);
        g.ShowsAt("enemy", 4, 2);
        g.NoException();
    }

    [Fact]
    public void StepsIntoBlocksOrOffTheBoardAreNotTaken()
    {
        // Of these four presses only one is taken, so the player is at (2, 0) with numMove 1.
        TestGame g = new TestGame().Run("play 7", "right", "down", "left", "left");
        g.ShowsAt("PlayerContent", 2, 0);
        Assert.Equal(1, g.Player.numMove);
        // b1 stands at (2, 0), so left is refused and the following up lands at (3, 1).
        g = new TestGame().Run("play 1", "left", "up");
        g.ShowsAt("PlayerContent", 3, 1);
    }

    [Fact]
    public void DraggingBackTakesTheLastStepBack()
    {
        // Going right twice and then back leaves the player at (4, 0), and the turn is not
        // finished, so the enemy stays at (3, 3).
        TestGame g = new TestGame().Run("play 1", "swipe rrl");
        g.ShowsAt("PlayerContent", 4, 0);
        g.ShowsAt("enemy", 3, 3);
        g = new TestGame().Run("play 1", "swipe rl", "swipe uu");
        g.ShowsAt("PlayerContent", 3, 2);
        g.ShowsAt("enemy", 3, 3);
        Assert.Equal(4, g.Player.numMove);
    }

    [Fact]
    public void ButtonsThatAreNotShownTakeNoPress()
    {
        // After up, up, left the turn is over, so the later up and undo presses are logged as
        // unreachable and numMove stays 3.
        TestGame g = new TestGame().Run("play 1", "up", "up", "left", "up", "undo");
        Assert.Equal(3, g.Player.numMove);
        Assert.Contains("unreachable: the up button is not shown", g.Log);
        Assert.Contains("unreachable: the undo button is not shown", g.Log);
        g = new TestGame().Run("play 1", "home", "right");
        Assert.Equal(0, g.Player.numMove);
        Assert.Contains("unreachable: the right button is not shown", g.Log);
    }

    [Fact]
    public void TheAllyWalksTheTurnsDirectionsUpToABlock()
    {
        TestGame g = new TestGame().Run("play 7", "up", "up", "up");
        g.ShowsAt("e2", 1, 2);
        g.NoException();
        g = new TestGame().Run("play 7");
        SupportController ally = g.Manager.listSupport[0].GetComponent<SupportController>();
        // A single downward move passed in directly must still end with SupportMoveComplete set.
        ally.EarnListMove(new List<Vector3> { new Vector3(0, -1, 0) });
        Assert.True(ally.SupportMoveComplete);
    }
}
