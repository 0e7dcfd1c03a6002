// Stands in for the GameCenterManager leaderboard and achievement plug-in: prints each call.
using System;

public static class GameCenterManager
{
	public static void init()
	{
		Console.WriteLine("[GameCenter] init");
	}

	public static void showAchievements()
	{
		Console.WriteLine("[GameCenter] show achievements");
	}

	public static void reportScore(long score, string leaderboardId)
	{
		Console.WriteLine("[GameCenter] score " + score + " " + leaderboardId);
	}

	public static void registerAchievement(string achievementId)
	{
		Console.WriteLine("[GameCenter] achievement " + achievementId);
	}
}
