using System;
using System.IO;
using UnityEngine;
using Xunit;

// One scene engine per process: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scene that play/ builds, its first frame run, driven by the start's commands, with what
/// the engine prints kept to read.
/// </summary>
public class TestGame
{
    public readonly GameScene Scene;
    public readonly Commands Commands;
    readonly StringWriter log = new StringWriter();

    public TestGame(string playerPrefs = "")
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "playerprefs-" + Guid.NewGuid() + ".txt");
        File.WriteAllText(PlayerPrefs.FilePath, playerPrefs);
        Engine.Out = log;
        Scene = GameScene.Build();
        Engine.Frame();
        Commands = new Commands(Scene);
    }

    public MyGameManager Manager => Scene.Manager;
    public PlayerController Player => Scene.Player;

    public TestGame Run(params string[] lines)
    {
        foreach (string line in lines)
            Commands.Run(line);
        return this;
    }

    /// <summary>
    /// Everything printed so far.
    /// </summary>
    public string Log => log.ToString();

    public string Screen()
    {
        int start = log.GetStringBuilder().Length;
        Commands.Run("screen");
        return log.ToString().Substring(start);
    }

    public void ShowsAt(string name, float x, float y) =>
        Assert.Contains($"  {name} ({x}, {y})\n", Screen());

    public void NoException() => Assert.DoesNotContain("exception", Log);
}
