/*
 * Drives levels through TestGame command scripts and checks the board's special pieces by what
 * appears in g.Log, on g.Screen() and in the manager's lists. Each test starts a level with "play
 * N", then steps, swipes or waits before reading the results. Where a test checks two scenarios,
 * it builds a new TestGame rather than reusing the changed board.
 */
using Xunit;

public class BoardTests
{
    [Fact]
    public void TakingEveryCoinWins()
    {
        // Each swipe letter is one step, so "uuu" is a full three-step turn upward; after it, no
        // t0 may be left on screen and the Win panel must show.
        TestGame g = new TestGame().Run("play 2", "swipe uuu");
        string screen = g.Screen();
        Assert.DoesNotContain("t0", screen);
        Assert.Contains("  Win ", screen);
    }

    [Fact]
    public void TakingK1ThenReachingK2SavesTheDogAndWins()
    {
        // Log and screen are read only after the wait, so the savedog animation, the dog text and
        // the Win panel must all have been emitted by then.
        TestGame g = new TestGame().Run("play 3", "swipe rrr", "wait 5");
        Assert.Contains("anim: savedog save_dog", g.Log);
        Assert.Contains("text: TextInGameContent = Dog saved", g.Log);
        Assert.Contains("  Win ", g.Screen());
    }

    [Fact]
    public void RunawaysMoveEachTurnAndTheLastOnePlaysTheEggBoss()
    {
        // Three left presses make one full turn, after which c151 ends at (4, 1) and c152 at (3,
        // 3).
        TestGame g = new TestGame().Run("play 4", "left", "left", "left");
        g.ShowsAt("c151", 4, 1);
        g.ShowsAt("c152", 3, 3);
        // A fresh game is needed because the left presses have already moved both runaways; at the
        // end the C15 list must be empty.
        g = new TestGame().Run("play 4", "swipe uuu", "wait 5");
        Assert.Contains("anim: EggBoss eggboss", g.Log);
        Assert.Empty(g.Manager.listC15);
        Assert.Contains("  Win ", g.Screen());
    }

    [Fact]
    public void BreakingC1TakesTheShieldedEnemyWithIt()
    {
        TestGame g = new TestGame().Run("play 10", "swipe uu", "wait 2");
        Assert.DoesNotContain("Enemy131", g.Screen());
        Assert.Contains("  Win ", g.Screen());
    }

    [Fact]
    public void TheHouseHidesThePlayerFromTheBoomAndBreaksOnTheNextStep()
    {
        // Two turns: the boom comes during the second while the player plays the hide animation,
        // so no Lose panel appears and enemy6 is still at (3, 3).
        TestGame g = new TestGame().Run("play 6", "swipe rrr", "swipe lur", "wait 2");
        Assert.Contains("anim: PlayerContent hide", g.Log);
        Assert.Contains("anim: enemy6(Clone) boom", g.Log);
        Assert.DoesNotContain("  Lose ", g.Screen());
        g.ShowsAt("enemy6", 3, 3);
        // One more step is enough for e1 to play its broken animation and vanish from the screen.
        g.Run("left");
        Assert.Contains("anim: e1(Clone) broken", g.Log);
        Assert.DoesNotContain("e1", g.Screen());
    }

    [Fact]
    public void TheCraneTakesTheNearestEnemyOrElseThePlayer()
    {
        TestGame g = new TestGame().Run("play 8", "swipe uuu");
        Assert.Contains("anim: crane(Clone) catch", g.Log);
        // The crane's catch must leave isNeedWaitThrow false, or the turn could not finish.
        Assert.False(g.Player.isNeedWaitThrow);
        Assert.Contains("  Win ", g.Screen());
        // Along this route the enemy is still at (3, 4) at the end and the level is lost.
        g = new TestGame().Run("play 8", "left", "up", "left", "wait 2");
        g.ShowsAt("enemy", 3, 4);
        Assert.Contains("  Lose ", g.Screen());
    }

    [Fact]
    public void ABoxIsHitAtTheEndOfATurnAndCounted()
    {
        // Six presses are two full turns; afterwards one entity's DoorController.num must be
        // exactly 1.
        TestGame g = new TestGame().Run("play 10", "right", "right", "right", "up", "up", "up");
        Assert.Contains("anim: e4(Clone) down", g.Log);
        Assert.Contains(g.Manager.listEntity, box => box.GetComponent<DoorController>().num == 1);
    }

    [Fact]
    public void TheHorseGivesFourStepsATurn()
    {
        TestGame g = new TestGame().Run("play 9", "up", "up", "up");
        Assert.Equal(4, g.Player.maxMove);
        // With maxMove at 4, these four presses form one turn, ending at (4, 6) with a single coin
        // left.
        g.Run("up", "up", "up", "right");
        g.ShowsAt("PlayerContent", 4, 6);
        Assert.Single(g.Manager.listCoin);
        // Win level 8, go on with next, then take one step up; p1 must no longer be on screen.
        g = new TestGame().Run("play 8", "swipe uuu", "wait 2", "next", "wait 10", "up");
        Assert.DoesNotContain("  p1 ", g.Screen());
    }

    [Fact]
    public void ATowerBreaksUnderfootAndFiresOnEvenMoves()
    {
        TestGame g = new TestGame().Run("play 11", "swipe uuu");
        Assert.Contains("log: Thịt W2 Tower", g.Log);
        Assert.Contains("  Win ", g.Screen());
        // Two three-step turns along the edge end in the player being killed and the Lose panel.
        g = new TestGame().Run("play 11", "right", "right", "right", "up", "up", "up", "wait 2");
        Assert.Contains("log: Kill Player R", g.Log);
        Assert.Contains("  Lose ", g.Screen());
    }
}
