using GooglePlayGames;

/**
 * This file defines IDs for your leadboards and achievements. You should re-generate it
 * every time you add, remove, or rename any achievement or leaderboard in the game.
 */
public static class GPGSIds {
/// <summary>
/// Each constant is the id string passed to the Play Games API; the trailing comment is its display
/// name.
/// </summary>
public const string leaderboard_high_level = "LEADERBOARD_HIGH_LEVEL_ID";	// HighLevel
public const string achievement_zombie_maze_2 = "ACHIEVEMENT_ZOMBIE_MAZE_2_ID";	// Zombie Maze 2
public const string achievement_zombie_maze_3 = "ACHIEVEMENT_ZOMBIE_MAZE_3_ID";	// Zombie Maze 3
public const string achievement_zombie_maze_4 = "ACHIEVEMENT_ZOMBIE_MAZE_4_ID";	// Zombie Maze 4
public const string achievement_zombie_maze_5 = "ACHIEVEMENT_ZOMBIE_MAZE_5_ID";	// Zombie Maze 5
public const string achievement_zombie_maze = "ACHIEVEMENT_ZOMBIE_MAZE_ID";	// Zombie Maze
}
