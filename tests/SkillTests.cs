/*
 * Checks the freeze and fireball skills, which are armed by their command and fired at a board
 * cell with "tap x y", and the undo button. Undo is judged by positions, piece counts, grid walls
 * and the move counter after it runs, and by whether the level can still be won.
 */
using System.Text.RegularExpressions;
using Xunit;

public class SkillTests
{
    [Fact]
    public void AFrozenZombieSkipsItsNextTurn()
    {
        // The zombie at (3, 3) stays put through the next turn and its freezing flag is cleared
        // afterwards; one more up moves the player from (5, 1) to (5, 2).
        TestGame g = new TestGame().Run("play 1", "freeze", "tap 3 3", "right", "right", "up");
        g.ShowsAt("enemy", 3, 3);
        Assert.False(g.Manager.listEnemy[0].GetComponent<EnemyAStar>().freezing);
        g.Run("up");
        g.ShowsAt("PlayerContent", 5, 2);
    }

    [Fact]
    public void AFireBallRemovesTheTappedEnemyAndWinsWhenItWasTheLast()
    {
        TestGame g = new TestGame().Run("play 1", "fireball", "tap 3 3", "wait 2");
        Assert.Contains("  Win ", g.Screen());
    }

    [Fact]
    public void SkillsLeaveThe131AndBoss14()
    {
        // A fireball on the Enemy131 cell leaves it in place, and a freeze on the boss at (4, 3)
        // never sets freezing.
        TestGame g = new TestGame().Run("play 10", "fireball", "tap 5 5");
        g.ShowsAt("Enemy131", 5, 5);
        g = new TestGame().Run("play 5", "freeze", "tap 4 3");
        Assert.False(g.Manager.listEnemy[0].GetComponent<EnemyAStar>().freezing);
    }

    [Fact]
    public void ATapWhereNoEnemyStandsOnlyDisarms()
    {
        // Nothing stands at (0, 6), so the skill is only disarmed and the swipe then plays as
        // usual: player to (5, 1), enemy to (4, 2).
        TestGame g = new TestGame().Run("play 1", "fireball", "tap 0 6", "swipe rru");
        g.ShowsAt("enemy", 4, 2);
        g.ShowsAt("PlayerContent", 5, 1);
    }

    [Fact]
    public void SkillsHitTheTappedCellOnAFiveRowMapAndOnAMapReachedByWinning()
    {
        // The tap must reach cell (4, 4) both on the five-row level-2 map and on a board stacked
        // above the old one after next.
        TestGame g = new TestGame().Run("play 2", "fireball", "tap 4 4");
        Assert.Empty(g.Manager.listEnemy);
        g = new TestGame().Run("play 1", "swipe uuu", "wait 2", "next", "wait 10", "freeze", "tap 4 4");
        Assert.True(g.Manager.listEnemy[0].GetComponent<EnemyAStar>().freezing);
    }

    [Fact]
    public void UndoPutsBackWhatStoodBeforeTheLastStep()
    {
        // After the rru turn, undo restores the state before the last step: player at (5, 0),
        // enemy and b1 back, numMove 2 of the turn's 3.
        TestGame g = new TestGame().Run("play 1", "swipe rru", "undo");
        g.ShowsAt("PlayerContent", 5, 0);
        g.ShowsAt("enemy", 3, 3);
        g.ShowsAt("b1", 4, 3);
        Assert.Equal(2, g.Player.numMove);
        // A second undo in a row goes no further back, so numMove stays 2.
        g.Run("undo");
        Assert.Equal(2, g.Player.numMove);

        // Undo before any move must change nothing and must not throw.
        g = new TestGame().Run("play 1", "undo", "swipe rru");
        g.ShowsAt("enemy", 4, 2);
        g.NoException();

        g = new TestGame().Run("play 2", "up", "undo", "swipe uuu", "wait 2");
        Assert.Contains("  Win ", g.Screen());

        g = new TestGame().Run("play 3", "right", "undo");
        g.ShowsAt("k1", 2, 1);
        // After undo, grid cell (3, 0) must not be a wall.
        Assert.False(g.Manager.grid[3, 0].IsWall);
        g.Run("swipe rrr", "wait 5");
        Assert.Contains("  Win ", g.Screen());
        g = new TestGame().Run("play 3", "right", "right", "undo", "right", "right", "wait 5");
        Assert.Contains("  Win ", g.Screen());

        g = new TestGame().Run("play 4", "right", "right", "right", "up", "undo");
        g.ShowsAt("c152", 3, 3);
        g.Run("left", "left");
        g.ShowsAt("c152", 3, 4);

        g = new TestGame().Run("play 6", "left", "undo", "wait 2");
        string screen = g.Screen();
        Assert.DoesNotContain("  Win ", screen);
        g.ShowsAt("enemy6", 3, 3);
        // Exactly one e1 is shown after undo, and the level is not won.
        Assert.Single(Regex.Matches(screen, "  e1 "));
        g = new TestGame().Run("play 8", "left", "undo");
        Assert.Equal(2, Regex.Matches(g.Screen(), "  e3 ").Count);

        g = new TestGame().Run("play 5", "left", "undo");
        // Undo puts cx back at (2, 0); stepping left again must leave a single entry in
        // listCotBoss.
        g.ShowsAt("cx", 2, 0);
        g.Run("left");
        Assert.Single(g.Manager.listCotBoss);

        g = new TestGame().Run("play 10", "up", "undo");
        g.ShowsAt("cx", 3, 2);
        Assert.DoesNotContain("  b1 ", g.Screen());
        g.Run("up", "up", "wait 2");
        Assert.Contains("  Win ", g.Screen());
    }
}
