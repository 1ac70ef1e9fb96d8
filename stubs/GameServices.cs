// Plain stand-ins for the game-services and ads plugin (SA.Common.Pattern.Singleton,
// UM_GameServiceManager, UM_AdManager): no service is reached; achievements are recorded and
// printed, and the leaderboard and achievement screens print what they would show.
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> where T : class, new()
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
					instance = new T();
				return instance;
			}
		}
	}
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
	public List<string> unlockedAchievements = new List<string>();

	public bool IsConnected { get; private set; }

	public void Connect()
	{
		IsConnected = true;
	}

	public void UnlockAchievement(string id)
	{
		unlockedAchievements.Add(id);
		System.Console.WriteLine("[achievement " + id + "]");
	}

	public void ShowLeaderBoardsUI()
	{
		System.Console.WriteLine("[leaderboards]");
	}

	public void ShowAchievementsUI()
	{
		System.Console.WriteLine("[achievements: " + string.Join(", ", unlockedAchievements) + "]");
	}
}

public static class UM_AdManager
{
	public static bool IsInited { get; private set; }

	public static void Init()
	{
		IsInited = true;
	}
}
