/*
 * Holds the player's progress, wallet, upgrades, skins and price tables in memory and mirrors them
 * to PlayerPrefs. Field initializers are the first-run defaults. LoadData overwrites a field only
 * when its key exists, so a missing key keeps the default. SaveData writes progress, upgrades,
 * skins and the price tables under fixed key names. Once a price table has been saved, every later
 * load replaces its initializer with the stored copy.
 */
using UnityEngine;

public class SaveController : MonoBehaviour
{
	internal int money;
	internal int collectedMoney;
	internal int currentPlayer = 1;
	internal int currentLevel = 1;
	/// <summary>
	/// Four slots, all 0 by default. ShowValues prints from index 1, so slot 0 never appears there.
	/// </summary>
	internal int[] speedUpgrades = new int[4];
	internal int[] primaryWeaponUpgrades = new int[4] { 1, 1, 1, 1 };
	internal int[] secondaryWeaponUpgrades = new int[4] { 1, 1, 1, 1 };
	/// <summary>
	/// Eleven entries: index 0 defaults to 0 and indices 1 to 10 default to 1.
	/// </summary>
	internal int[] levelsUnlock = new int[11] { 0, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
	internal int[] highScoreXP = new int[11];
	internal int[] highScoreDistance = new int[11];

	/// <summary>
	/// Twelve entries, one more than the other per-level arrays, with indices 0 and 1 both 0. Like
	/// the price tables below, it is saved and reloaded, so editing an initializer does not reach a
	/// player whose key already exists.
	/// </summary>
	internal int[] levelsUnlockPrice = new int[11 + 1] { 0, 0, 5000, 10000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000 };

	internal int[] jumpUpgradePrice = new int[11] { 0, 300, 600, 900, 1200, 1500, 2000, 2500, 3000, 3500, 4000 };
	internal int[] doubleJumpUpgradePrice = new int[11] { 0, 300, 600, 900, 1200, 1500, 2000, 2500, 3000, 3500, 4000 };
	internal int[] specialPowerUpgradePrice = new int[11] { 0, 600, 1200, 1800, 2400, 3000, 3600, 4200, 5000, 6000, 7000 };
	/// <summary>
	/// Indices 0 and 1 default to 0 and indices 2 to 10 default to 1. That mirrors skinPrice, where
	/// the first three entries cost 0.
	/// </summary>
	internal int[] skinOwned = new int[11] { 0, 0, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
	internal int[] skinPrice = new int[11] { 0, 0, 0, 1000, 2000, 5000, 6000, 7000, 8000, 9000, 10000 };
	/// <summary>
	/// Single values go through PlayerPrefs.SetInt and arrays through the PlayerPrefsX helper, each
	/// under a key named after its field. LoadData reads these same keys back.
	/// </summary>
	public void SaveData()
	{
		PlayerPrefs.SetInt("currentPlayer", currentPlayer);
		PlayerPrefs.SetInt("currentLevel", currentLevel);
		PlayerPrefs.SetInt("money", money);

		PlayerPrefsX.SetIntArray("speedUpgrades", speedUpgrades);
		PlayerPrefsX.SetIntArray("primaryWeaponUpgrades", primaryWeaponUpgrades);
		PlayerPrefsX.SetIntArray("secondaryWeaponUpgrades", secondaryWeaponUpgrades);
		PlayerPrefsX.SetIntArray("levelsUnlock", levelsUnlock);
		PlayerPrefsX.SetIntArray("highScoreXP", highScoreXP);
		PlayerPrefsX.SetIntArray("highScoreDistance", highScoreDistance);
		PlayerPrefsX.SetIntArray("levelsUnlockPrice", levelsUnlockPrice);
		PlayerPrefsX.SetIntArray("jumpUpgradePrice", jumpUpgradePrice);
		PlayerPrefsX.SetIntArray("doubleJumpUpgradePrice", doubleJumpUpgradePrice);
		PlayerPrefsX.SetIntArray("specialPowerUpgradePrice", specialPowerUpgradePrice);
		PlayerPrefsX.SetIntArray("skinPrice", skinPrice);
		PlayerPrefsX.SetIntArray("skinOwned", skinOwned);

		PlayerPrefs.SetInt("jumpPowerUpgrade", jumpPowerUpgrade);
		PlayerPrefs.SetInt("doubleJumpPowerUpgrade", doubleJumpPowerUpgrade);
		PlayerPrefs.SetInt("specialPowerUpgrade", specialPowerUpgrade);

		PlayerPrefs.SetInt("currentSkin", currentSkin);
	}

	/// <summary>
	/// Single-int upgrade levels, 0 until LoadData finds a stored key.
	/// </summary>
	internal int jumpPowerUpgrade;
	internal int doubleJumpPowerUpgrade;
	internal int specialPowerUpgrade;
	//Skins
	internal int currentSkin = 1;

	/// <summary>
	/// Each field is guarded by HasKey, so on a first run every field keeps its initializer. Arrays
	/// are checked through PlayerPrefs.HasKey under the same names SaveData used for PlayerPrefsX.
	/// </summary>
	public void LoadData()
	{
		if (PlayerPrefs.HasKey("currentPlayer") == true)
		{
			currentPlayer = PlayerPrefs.GetInt("currentPlayer");
		}
		
		if (PlayerPrefs.HasKey("currentLevel") == true)
		{
			currentLevel = PlayerPrefs.GetInt("currentLevel");
		}
		
		if (PlayerPrefs.HasKey("money") == true)
		{
			money = PlayerPrefs.GetInt("money");
		}

		if (PlayerPrefs.HasKey("speedUpgrades") == true)
		{
			// The loaded array replaces the field instance, so its length is whatever was stored,
			// not the declared four.
			speedUpgrades = PlayerPrefsX.GetIntArray("speedUpgrades");
		}

		if (PlayerPrefs.HasKey("primaryWeaponUpgrades") == true)
		{
			primaryWeaponUpgrades = PlayerPrefsX.GetIntArray("primaryWeaponUpgrades");
		}

		if (PlayerPrefs.HasKey("secondaryWeaponUpgrades") == true)
		{
			secondaryWeaponUpgrades = PlayerPrefsX.GetIntArray("secondaryWeaponUpgrades");
		}

		if (PlayerPrefs.HasKey("levelsUnlock") == true)
		{
			levelsUnlock = PlayerPrefsX.GetIntArray("levelsUnlock");
		}

		if (PlayerPrefs.HasKey("highScoreXP") == true)
		{
			highScoreXP = PlayerPrefsX.GetIntArray("highScoreXP");
		}

		if (PlayerPrefs.HasKey("highScoreDistance") == true)
		{
			highScoreDistance = PlayerPrefsX.GetIntArray("highScoreDistance");
		}
	

		if (PlayerPrefs.HasKey("levelsUnlockPrice") == true)
		{
			levelsUnlockPrice = PlayerPrefsX.GetIntArray("levelsUnlockPrice");
		}

		if (PlayerPrefs.HasKey("jumpUpgradePrice") == true)
		{
			jumpUpgradePrice = PlayerPrefsX.GetIntArray("jumpUpgradePrice");
		}

		if (PlayerPrefs.HasKey("doubleJumpUpgradePrice") == true)
		{
			doubleJumpUpgradePrice = PlayerPrefsX.GetIntArray("doubleJumpUpgradePrice");
		}

		if (PlayerPrefs.HasKey("specialPowerUpgradePrice") == true)
		{
			specialPowerUpgradePrice = PlayerPrefsX.GetIntArray("specialPowerUpgradePrice");
		}

		if (PlayerPrefs.HasKey("skinPrice") == true)
		{
			skinPrice = PlayerPrefsX.GetIntArray("skinPrice");
		}


		if (PlayerPrefs.HasKey("skinOwned") == true)
		{
			skinOwned = PlayerPrefsX.GetIntArray("skinOwned");
		}


		if (PlayerPrefs.HasKey("jumpPowerUpgrade") == true)
		{
			jumpPowerUpgrade = PlayerPrefs.GetInt("jumpPowerUpgrade");
		}

		if (PlayerPrefs.HasKey("doubleJumpPowerUpgrade") == true)
		{
			doubleJumpPowerUpgrade = PlayerPrefs.GetInt("doubleJumpPowerUpgrade");
		}

		if (PlayerPrefs.HasKey("specialPowerUpgrade") == true)
		{
			specialPowerUpgrade = PlayerPrefs.GetInt("specialPowerUpgrade");
		}

		if (PlayerPrefs.HasKey("currentSkin") == true)
		{
			currentSkin = PlayerPrefs.GetInt("currentSkin");
		}	
	}

	/// <summary>
	/// PlayerPrefs.DeleteAll clears every key in the prefs store, not just these. The in-memory
	/// fields keep their current values, and a following LoadData also leaves them as they are,
	/// because no key exists any more.
	/// </summary>
	public void DeleteData()
	{
		PlayerPrefs.DeleteAll();
	}

	/// <summary>
	/// Debug output for speedUpgrades, starting at index 1. With four slots it prints entries 1, 2
	/// and 3.
	/// </summary>
	public void ShowValues()
	{
		for (int i = 1; i < speedUpgrades.Length; i++)
		{
			print("CHARACTER " + i + " = " + speedUpgrades[i]);
		}
	}
}
