/*
 * Pins down boundary rules by forcing saved values, positions and counters to exact numbers, then
 * checking the result one step later. The rules covered are coin rounding, achievement tiers,
 * best-score ties, coin pickup, upgrade effects, input mapping, stage unlock prices and when taps
 * are accepted. Achievements reads the shared game services list, which tests clear when they need
 * to see exactly what they add.
 */
using System.Linq;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules and branches that the game rests on.
/// </summary>
public class RuleTests
{
	static System.Collections.Generic.List<string> Achievements
	{
		get { return Singleton<UM_GameServiceManager>.Instance.unlockedAchievements; }
	}

	[Fact]
	public void GameOverPaysWholeCoinsUnlocksTiersAboveTheirThresholdsAndKeepsEqualBests()
	{
		Play.Start();
		Play.ToStage();
		Achievements.Clear();
		SaveController save = Play.Save;
		// Traced: 12.9 coins pay 12 whole coins into money, and 89988 + 12 = 90000 collected,
		// which unlocks moneyIsPowerII but not III.
		save.collectedMoney = 89988;
		save.highScoreXP[1] = 12;
		save.highScoreDistance[1] = 110;
		// 109.5 shows as 110, equal to the stored best, and 12 XP equals its best too. Neither
		// counts as new, so NewBest stays hidden and both bests are unchanged.
		Play.Find("Player").transform.position = new Vector3(109.5f, 0, 0);
		LevelController.coinsPerLevel = 12.9f;
		Play.Do("wait 1");
		Assert.Equal(12, save.money);
		Assert.Equal(90000, save.collectedMoney);
		Assert.Contains("moneyIsPowerII", Achievements);
		Assert.DoesNotContain("moneyIsPowerIII", Achievements);
		Assert.Equal("110", Play.Text("GameOverPopup", "distanceText"));
		Assert.Null(Play.Find("NewBest"));
		Assert.Equal(12, save.highScoreXP[1]);
		Assert.Equal(110, save.highScoreDistance[1]);
	}

	[Fact]
	public void ACoinAddsTheMultiplierOfTheDistanceAndGoesAway()
	{
		Play.Start();
		Play.ToStage();
		int coins = Engine.Objects().Count(o => o.name == "Coin");
		float before = LevelController.coinsPerLevel;
		// At x 70.5 the multiplier is 2, so one Coin object is taken there and coinsPerLevel and
		// its text rise by 2.
		Play.Find("Player").transform.position = new Vector3(70.5f, 0, 0);
		Engine.Frame();
		Assert.Equal(2, PlayerController.coinsMultiplicator);
		Assert.Equal(before + 2, LevelController.coinsPerLevel);
		Assert.Equal(" :" + (before + 2), Play.Text("coinsText"));
		Assert.Equal(coins - 1, Engine.Objects().Count(o => o.name == "Coin"));
	}

	[Fact]
	public void UpgradesRaiseTheJumpAndTheSpecialPowerWhichHoldsThePlayerUpUntilItRunsOut()
	{
		Play.Start();
		Play.Save.jumpPowerUpgrade = 2;
		Play.Save.specialPowerUpgrade = 2;
		Play.ToStage();
		// With both upgrades at level 2, the special power lasts 3 seconds and the jump's upward
		// speed right after the tap is 9 minus 25/30, about 8.167.
		Assert.Equal(3, PlayerController.totalTimeForSpecialPower);
		Rigidbody body = Play.Find("Player").GetComponent<Rigidbody>();
		Play.Do("tap JumpButton_InGameInterface");
		Assert.Equal(9 - 25f / 30, body.velocity.y, 3);

		// At 2.5 of 3 seconds the player is still above y 1 and the button is live. A second later
		// the power has run out, the button is disabled and the player has landed.
		Play.Do("hold SpecialButton_InGameInterface", "wait 2.5");
		Assert.True(body.transform.position.y > 1);
		Assert.True(Play.Taps("SpecialButton_InGameInterface"));
		Play.Do("wait 1");
		Assert.False(Play.Find("SpecialButton_InGameInterface").GetComponent<Button>().interactable);
		Assert.Equal(0, body.transform.position.y);
	}

	[Fact]
	public void InGameButtonsMapToKeysAJumpIsTakenOnceAndSpecialHoldsUntilUp()
	{
		Play.Start();
		Play.ToStage();
		PlayerInputController input = Play.Find("Player").GetComponent<PlayerInputController>();
		ButtonsController buttons = GameController.current.GetButtonsController();
		GameObject special = new GameObject("SpecialButton_InGameInterface");
		// This first call clears anything left over, so the next call sees only the presses below.
		input.GetInput();
		buttons.TriggerButtonPressed(new GameObject("JumpButton_InGameInterface"));
		buttons.TriggerButtonPressed(new GameObject("UpButton_InGameInterface"));
		buttons.TriggerButtonPressed(new GameObject("PauseButton_InGame"));
		buttons.TriggerButtonPressed(special);
		// Jump, up and special come through, and pause sets no direction. On the next call jump is
		// gone while special stays until its button-up.
		PlayerInput first = input.GetInput();
		Assert.True(first.jump && first.up && first.special);
		Assert.False(first.down || first.left || first.right);
		PlayerInput second = input.GetInput();
		Assert.False(second.jump);
		Assert.True(second.special);
		buttons.TriggerButtonUp(special);
		Assert.False(input.GetInput().special);
	}

	[Fact]
	public void AStageUnlocksForExactlyItsPriceAndNewWorldsNeedsEveryStage()
	{
		Play.Start();
		Achievements.Clear();
		Play.Save.money = 15000;
		// Stage 2 costs 5000 of the 15000, and stage 3 then costs the remaining 10000 exactly.
		// newWorlds unlocks only with the third stage, alongside its analytics event.
		Play.Do("tap PlayButton_TitleScreen", "tap PlayButton_Upgrade", "drag -300", "tap UnlockLevButton");
		Assert.Equal(10000, Play.Save.money);
		Assert.DoesNotContain("newWorlds", Achievements);
		Play.Do("drag -300", "tap UnlockLevButton");
		Assert.Equal(0, Play.Save.money);
		Assert.True(Play.Taps("Level03"));
		Assert.Contains("level3unlocked", Analytics.events);
		Assert.Contains("newWorlds", Achievements);
	}

	[Fact]
	public void APopupTakesTapsOnlyOnceInAndAScreenNoneWhileTheSceneChanges()
	{
		Play.Start();
		// Two frames after the tap the settings popup still refuses taps; it accepts them only
		// once settled.
		Engine.Tap(Play.Find("SettingsButton_TitleScreen"));
		Engine.Frame();
		Engine.Frame();
		Assert.False(Play.Taps("CloseButton_SettingsPopup"));
		Host.Settle();
		Assert.True(Play.Taps("CloseButton_SettingsPopup"));
		Play.Do("tap CloseButton_SettingsPopup");

		// During the scene change the title refuses taps, and the upgrade screen takes them once
		// settled.
		Engine.Tap(Play.Find("PlayButton_TitleScreen"));
		Engine.Frame();
		Assert.False(Play.Taps("SettingsButton_TitleScreen"));
		Host.Settle();
		Assert.True(Play.Taps("PlayButton_Upgrade"));
	}
}
