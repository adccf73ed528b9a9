/*
 * Checks each level's starting state: the pieces and labels shown right after play, the saved
 * current map, and, for every level, the star target in the move label and one board object per
 * map token.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void PlayOneShowsTheLevelWithItsGoalAndKeepsTheLevelSaved()
    {
        TestGame g = new TestGame().Run("play 1");
        string screen = g.Screen();
        foreach (string shown in new[] { "PlayerContent (3, 0)", "enemy (3, 3)", "b1 (4, 3)", "b1 (2, 0)", "b2 (5, 4)", "start (3, 0)", "lblNumMove: \"0/3\"", "QuestText: \"Beat them all\"" })
            Assert.Contains("  " + shown + "\n", screen);
        g.NoException();
        // The current map is written to the PlayerPrefs file as soon as the level starts.
        Assert.Contains("KEY_CUR_MAP=1", File.ReadAllText(PlayerPrefs.FilePath));
    }

    [Fact]
    public void EveryLevelStartsWithItsStarTarget()
    {
        // StarConfig.txt holds one target per line; level N reads entry N - 1, and splitting must
        // give 51 parts.
        string[] targets = File.ReadAllText(Path.Combine(Resources.Folder, "StarConfig.txt")).Split('\n');
        Assert.Equal(51, targets.Length);
        for (int level = 1; level <= 50; level++)
        {
            TestGame g = new TestGame().Run("play " + level);
            g.NoException();
            Assert.Contains($"lblNumMove: \"0/{targets[level - 1]}\"", g.Screen());
            // Counts tokens by splitting the level file on newlines and spaces, skipping empty
            // parts, "0" and "c15"; the total must equal the sum of all the manager's piece lists
            // plus one.
            int tokens = File.ReadAllText(Path.Combine(Resources.Folder, level + ".txt")).Split('\n', ' ').Count(t => t != "" && t != "0" && t != "c15");
            Assert.Equal(tokens, g.Manager.listEnemy.Count + g.Manager.listBlock.Count + g.Manager.listBlock2.Count + g.Manager.listItem.Count
                + g.Manager.listHomeHide.Count + g.Manager.listSupport.Count + g.Manager.listCannon.Count + g.Manager.listEntity.Count
                + g.Manager.listCot.Count + g.Manager.listCotBoss.Count + g.Manager.listW2Tower.Count + g.Manager.listW2Boss.Count
                + g.Manager.listCoin.Count + g.Manager.listK1.Count + g.Manager.listK2.Count + g.Manager.listC15.Count + 1);
        }
    }
}
