// Starts the game: builds the scene, runs its first frame, then reads one command a line from
// standard input until it ends.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Commands commands = new Commands(GameScene.Build());
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
            commands.Run(line);
    }
}
