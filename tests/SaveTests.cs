/*
 * Round-trips SaveController through PlayerPrefs. Values written by SaveData on one controller
 * come back through LoadData on another, and keys never written keep the controller's defaults.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The assembly attribute above runs the test classes one at a time, since they share static game
/// and PlayerPrefs state.
/// </summary>
public class SaveTests
{
	[Fact]
	public void SavedValuesAndArraysComeBackOnANewSaveController()
	{
		Engine.Reset();
		SaveController saved = new GameObject("Save").AddComponent<SaveController>();
		saved.money = 1234;
		saved.currentLevel = 2;
		saved.jumpPowerUpgrade = 3;
		saved.highScoreXP[2] = 77;
		saved.skinOwned = new[] { 0, 0, 0 };
		saved.SaveData();

		SaveController loaded = new GameObject("Load").AddComponent<SaveController>();
		loaded.LoadData();
		Assert.Equal(1234, loaded.money);
		Assert.Equal(2, loaded.currentLevel);
		Assert.Equal(3, loaded.jumpPowerUpgrade);
		Assert.Equal(77, loaded.highScoreXP[2]);
		Assert.Equal(new[] { 0, 0, 0 }, loaded.skinOwned);
	}

	[Fact]
	public void AKeyNeverSavedKeepsItsDefault()
	{
		Engine.Reset();
		PlayerPrefs.SetInt("money", 50);
		SaveController loaded = new GameObject("Load").AddComponent<SaveController>();
		loaded.LoadData();
		Assert.Equal(50, loaded.money);
		// Only money was stored, so skin 1 and the default unlock prices remain.
		Assert.Equal(1, loaded.currentSkin);
		Assert.Equal(new[] { 0, 0, 5000, 10000, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000 }, loaded.levelsUnlockPrice);
	}
}
