using UnityEngine;

public static class LevelsSettings
{
	/// <summary>
	/// Shown on the loading overlay and the game-over popup.
	/// </summary>
	public static string[] tipsOnLoading =
	{
		"TIP: Tap JUMP to jump, and tap it again in the air to jump higher",
		"TIP: Hold SPECIAL to stay in the air while the bar lasts",
		"TIP: The farther you run, the more each coin is worth",
		"TIP: Upgrades in the shop make you jump higher and fly longer"
	};
}
