/*
 * Follows play across screens: win and lose panels, next, restart, home, start-up from saved
 * prefs, the last level and the language setting. After next, the new board is placed above the
 * old one, so positions are checked in the upper rows, for example the player at (3, 11). Most
 * tests end with NoException, so the whole chain must run without errors.
 */
using Xunit;

public class FlowTests
{
    [Fact]
    public void AWinShowsStarsThenNextWalksIntoTheLevelAbove()
    {
        TestGame g = new TestGame().Run("play 1", "swipe uuu", "wait 2");
        string result = g.Screen();
        Assert.Contains("  Win ", result);
        Assert.Contains("  Star3 ", result);
        Assert.Contains("lblResult: \"3/3\"", result);
        // Next plus a long wait moves play to the following level, with the player starting at (3,
        // 11) and the InGame panel shown.
        g.Run("next", "wait 10");
        g.ShowsAt("PlayerContent", 3, 11);
        Assert.Contains("QuestText: \"Take every coin\"", g.Screen());
        Assert.Contains("show: InGame", g.Log);
        g.Run("swipe uuu", "wait 2");
        Assert.Contains("  Win ", g.Screen());
        g.NoException();
    }

    [Fact]
    public void ASevenRowMapAfterAFiveRowOneStacksAbove()
    {
        // Level 3 has five rows and the next map seven; both the player at (3, 11) and c151 at (3,
        // 12) must sit above the old board.
        TestGame g = new TestGame().Run("play 3", "swipe rrr", "wait 5", "next", "wait 10");
        g.ShowsAt("PlayerContent", 3, 11);
        g.ShowsAt("c151", 3, 12);
        g.Run("swipe uuu", "wait 5");
        Assert.Contains("  Win ", g.Screen());
        g.NoException();
    }

    [Fact]
    public void TheResultCountsTheStepThatWins()
    {
        // The level is won on the second of two up steps, so the result shows 2/3 rather than the
        // full count.
        TestGame g = new TestGame().Run("play 10", "up", "up", "wait 2");
        Assert.Contains("lblResult: \"2/3\"", g.Screen());
    }

    [Fact]
    public void ATurnCutShortByAWinDoesNotGoOnIntoTheNextLevel()
    {
        // The swipe's win ends the turn, so on the next board only the single left press counts:
        // numMove is 1 and enemy4 has not moved from (4, 15).
        TestGame g = new TestGame().Run("play 4", "swipe uuu", "wait 5", "next", "wait 10", "left");
        Assert.Equal(1, g.Player.numMove);
        g.ShowsAt("PlayerContent", 2, 12);
        g.ShowsAt("enemy4", 4, 15);
    }

    [Fact]
    public void RestartAfterALosePlaysAgainFromAFreshBoard()
    {
        // restart 1 puts every piece back in its starting place, so the next swipe plays from (3,
        // 0) to (5, 1).
        TestGame g = new TestGame().Run("play 1", "swipe uul", "wait 2", "restart 1");
        string screen = g.Screen();
        Assert.DoesNotContain("  Lose ", screen);
        Assert.Contains("  PlayerContent (3, 0)", screen);
        Assert.Contains("  enemy (3, 3)", screen);
        g.Run("swipe rru");
        g.ShowsAt("PlayerContent", 5, 1);
    }

    [Fact]
    public void HomeClearsTheBoardAndShowsTheHomePanelUntilTheNextPlay()
    {
        // home empties the enemy list and the b1 blocks and shows Home, but logs no Win panel and
        // leaves KEY_CUR_MAP at 1.
        TestGame g = new TestGame().Run("play 1", "home");
        Assert.Empty(g.Manager.listEnemy);
        string screen = g.Screen();
        Assert.DoesNotContain("  b1 ", screen);
        Assert.Contains("  Home ", screen);
        Assert.DoesNotContain("show: Win", g.Log);
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("KEY_CUR_MAP"));
        // home2 also puts the camera back at CameraController.startPos; the later play must take
        // the Home panel away again.
        g = new TestGame().Run("play 9", "home2");
        screen = g.Screen();
        Assert.DoesNotContain("  t0 ", screen);
        Assert.Contains("  Home ", screen);
        Assert.Equal(g.Manager.m_Camera.GetComponent<CameraController>().startPos, g.Manager.m_Camera.transform.position);
        g.Run("play 3", "swipe rrr", "wait 5");
        screen = g.Screen();
        Assert.DoesNotContain("  Home ", screen);
        Assert.Contains("  Win ", screen);
    }

    [Fact]
    public void SavedPrefsOpenTheSavedLevelOrTheLevelMap()
    {
        // The constructor string seeds PlayerPrefs with one key=value per line; with key_retry
        // set, level 3 opens with no play command.
        TestGame g = new TestGame("key_retry=1\nKEY_CUR_MAP=3").Run("wait 3");
        g.ShowsAt("k1", 2, 1);
        g.Run("swipe rrr", "wait 5");
        Assert.Contains("  Win ", g.Screen());
        // With only key_progression set, the level map is shown instead of a level.
        g = new TestGame("key_progression=1");
        Assert.Contains("  LevelMap ", g.Screen());
    }

    [Fact]
    public void WinningLevel48EndsTheGame()
    {
        // Next after winning level 48 must show the Endgame panel and ImgCar instead of a new
        // board with enemies.
        TestGame g = new TestGame().Run("play 48", "swipe uuu", "wait 2", "next", "wait 10");
        string screen = g.Screen();
        Assert.Contains("  Endgame ", screen);
        Assert.Contains("  ImgCar ", screen);
        Assert.DoesNotContain("  enemy ", screen);
        g.NoException();
    }

    [Fact]
    public void AnotherLanguageShowsTheWinPanelAsText()
    {
        // The language is set before the win, so the Win panel shows its text in normal style and
        // has no image.
        TestGame g = new TestGame().Run("play 1", "lang VN", "swipe uuu", "wait 2");
        string screen = g.Screen();
        Assert.Contains("WinLayerText: \"Chien thang\"", screen);
        Assert.DoesNotContain("WinLayerImage", screen);
        Assert.Equal(UnityEngine.FontStyle.Normal, g.Player.m_WinLayer.GetComponent<WinLosePanel>().text.GetComponent<UnityEngine.UI.Text>().fontStyle);
    }
}
