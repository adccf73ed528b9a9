/*
 * Checks how enemies act after the player's turn, using the log, the screen text and the
 * EnemyAStar component of each enemy in the manager's list. Every scenario starts from a new
 * TestGame, so no board state carries from one check to the next.
 */
using System.Linq;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void AZombieThatReachesThePlayerKillsItAndTheLosePanelFollows()
    {
        // From the level-1 start (3, 0), up, up, left ends the turn at (2, 2); the zombie then
        // reaches the player, and the wait lets the bite sound, the interstitial and the Lose
        // panel appear.
        TestGame g = new TestGame().Run("play 1", "swipe uul", "wait 2");
        Assert.Contains("sound: sfxZombieBit", g.Log);
        Assert.Contains("ad: interstitial", g.Log);
        string screen = g.Screen();
        Assert.Contains("  Lose ", screen);
        // The result still reads 3/3 because all three steps of the fatal turn were counted.
        Assert.Contains("lblResult: \"3/3\"", screen);
        Assert.DoesNotContain("PlayerContent", screen);
    }

    [Fact]
    public void WalkingIntoThe22KillsThePlayerAndTheLastOneWinsNothing()
    {
        // Three full turns; afterwards the enemy list is empty, yet the screen must show Lose and
        // never Win.
        TestGame g = new TestGame().Run("play 13", "up", "up", "up", "right", "right", "right", "up", "up", "up", "wait 2");
        Assert.Empty(g.Manager.listEnemy);
        string screen = g.Screen();
        Assert.Contains("  Lose ", screen);
        Assert.DoesNotContain("  Win ", screen);
    }

    [Fact]
    public void ASleepingEnemyWaitsUntilThePlayerComesInRange()
    {
        // After a turn moving right the enemy is still at (3, 4); the next turn brings the player
        // in range, and the enemy reaches (5, 4) with isSeePlayer set.
        TestGame g = new TestGame().Run("play 8", "swipe rrr");
        g.ShowsAt("enemy", 3, 4);
        g.Run("up", "up", "up");
        g.ShowsAt("enemy", 5, 4);
        Assert.True(g.Manager.listEnemy[0].GetComponent<EnemyAStar>().isSeePlayer);
    }

    [Fact]
    public void TheEnemyTurnIsOrderedByPathLengthAndEachTakesItsTurn()
    {
        TestGame g = new TestGame().Run("play 16", "left", "left", "left");
        // Nearest first: the one in reach walked first, two cells; the others sleep.
        string[] byIndex = g.Manager.listEnemy.ConvertAll(e => e.GetComponent<EnemyAStar>())
            .OrderBy(e => e.m_Index).Select(e => e.m_Index + ":" + e.currentGridPosition.x + "," + e.currentGridPosition.y).ToArray();
        // Each entry is m_Index:x,y in index order, so a single check compares every enemy's index
        // and position.
        Assert.Equal(new[] { "1:1,1", "2:3,2", "3:3,3" }, byIndex);
        // Once the whole enemy turn is over, goodForCheck is true and no enemy is still holding
        // playerNeedWait.
        Assert.True(g.Player.goodForCheck);
        Assert.All(g.Manager.listEnemy, e => Assert.False(e.GetComponent<EnemyAStar>().playerNeedWait));
        g.ShowsAt("enemy2", 1, 1);
    }

    [Fact]
    public void Boss14IsStunnedWhilePillarsStandAndBeatenAfter()
    {
        // While the pillars stand, the boss only plays its stun animation and stunBoss1 stays set.
        TestGame g = new TestGame().Run("play 5", "left", "up", "right", "up");
        Assert.Contains("anim: enemy4(Clone) stun", g.Log);
        Assert.True(g.Manager.listEnemy[0].GetComponent<EnemyAStar>().stunBoss1);
        // A different route and a longer wait end with the boss's kill animation and a Win.
        g = new TestGame().Run("play 5", "left", "right", "right", "up", "wait 6");
        Assert.Contains("anim: KillBoss14 killBoss", g.Log);
        Assert.Contains("  Win ", g.Screen());
    }

    [Fact]
    public void TheSpawnerBringsANewEnemyBesideIt()
    {
        // After a left turn and a right turn, the spawner has added a second enemy at (4, 3).
        TestGame g = new TestGame().Run("play 12", "left", "left", "left", "right", "right", "right");
        Assert.Equal(2, g.Manager.listEnemy.Count);
        g.ShowsAt("enemy", 4, 3);
    }

    [Fact]
    public void Boss16BoomsOnItsCountAndIsBeatenByAHit()
    {
        // Sweeping right then left ends in the boom and a loss; sweeping up and waiting seven ends
        // with the kill animation and a win.
        TestGame g = new TestGame().Run("play 6", "swipe rrr", "swipe lll", "wait 2");
        Assert.Contains("anim: enemy6(Clone) boom", g.Log);
        Assert.Contains("  Lose ", g.Screen());
        g = new TestGame().Run("play 6", "swipe uuu", "wait 7");
        Assert.Contains("anim: KillBoss16 killBoss", g.Log);
        Assert.Contains("  Win ", g.Screen());
    }
}
