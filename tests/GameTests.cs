/*
 * Plays the game end to end through typed commands such as tap, wait, hold, drag and touch. It
 * then checks scene names, which objects exist, whether buttons take taps, HUD texts, and the
 * values held in SaveController and PlayerPrefs. Most tests begin with Play.Start, which starts
 * the host and lets it settle. Tests about persistence pass the same temporary prefs file to
 * successive starts, and Play.ToStage goes from the title through the upgrade screen into Level_1.
 * Opened links, leaderboards and achievements are read back from standard output with
 * Play.Printed.
 */
using System.IO;
using System.Linq;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game played through the example program's scenes and typed commands, one test for each
/// thing it does.
/// </summary>
public class GameTests
{
	[Fact]
	public void LaunchSetsUpServicesLoadsProgressFadesMusicInAndTakesTapsOnceAnnounced()
	{
		string prefs = Play.TempFile();
		// One tab-separated entry in the prefs file, which the launch is expected to load as 321
		// money.
		File.WriteAllText(prefs, "i\tmoney\t321\n");
		// The host is started without settling, so the checks below see the first moment: the
		// music is silent and the play button does not yet take taps.
		Host.Start(false, prefs);
		AudioSource music = Play.Find("SoundHolder").GetComponent<AudioSource>();
		Assert.Equal(0, music.volume);
		Assert.False(Play.Taps("PlayButton_TitleScreen"));

		// Once settled, the title takes taps, the saved money is loaded, ads and game services are
		// up and the main theme is looping.
		Host.Settle();
		Assert.True(Play.Taps("PlayButton_TitleScreen"));
		Assert.Equal(321, Play.Save.money);
		Assert.True(UM_AdManager.IsInited);
		Assert.True(Singleton<UM_GameServiceManager>.Instance.IsConnected);
		Assert.Equal("MainSound", music.clip.name);
		Assert.True(music.isPlaying && music.loop);
		Play.Do("wait 1");
		// A second later the music has faded in to about 0.2.
		Assert.InRange(music.volume, 0.2f, 0.25f);
	}

	[Fact]
	public void TitleRateAndLikeOpenGreyOutAndAreRememberedRemoveAdsNeedsTheStore()
	{
		string prefs = Play.TempFile();
		Play.Start(prefs);
		// An opened link shows in standard output as "[opens" followed by the address.
		string printed = Play.Printed("tap rateButton_TitleScreen", "tap likeButton_TitleScreen", "tap removeAds_TitleScreen");
		Assert.Contains("[opens https://play.google.com/", printed);
		Assert.Contains("[opens fb://page/", printed);
		// Rate and like stop taking taps once used. A skinOwned entry of 0 marks an owned skin, as
		// the skin test shows after a purchase, so skin 2 reads as owned here.
		Assert.False(Play.Taps("rateButton_TitleScreen"));
		Assert.False(Play.Taps("likeButton_TitleScreen"));
		Assert.Equal(0, Play.Save.skinOwned[2]);
		// Without store approval, the remove-ads tap leaves adsRemoved at 0 and the button stays
		// live.
		Assert.True(Play.Taps("removeAds_TitleScreen"));
		Assert.Equal(0, PlayerPrefs.GetInt("adsRemoved"));

		// A second start on the same prefs file keeps rate and like greyed out, so their use was
		// saved.
		Play.Start(prefs);
		Assert.False(Play.Taps("rateButton_TitleScreen"));
		Assert.False(Play.Taps("likeButton_TitleScreen"));
		Assert.Equal(0, Play.Save.skinOwned[2]);
		// The store flag is reset in finally, so a failing tap cannot leave purchases approved for
		// later tests.
		UnityPurchasing.approvePurchases = true;
		try
		{
			Play.Do("tap removeAds_TitleScreen");
		}
		finally
		{
			UnityPurchasing.approvePurchases = false;
		}
		// An approved purchase saves adsRemoved as 1 and disables the button.
		Assert.Equal(1, PlayerPrefs.GetInt("adsRemoved"));
		Assert.False(Play.Taps("removeAds_TitleScreen"));
	}

	[Fact]
	public void SettingsPopupOpensAndClosesExitPopupNoClosesYesQuits()
	{
		Play.Start();
		Play.Do("tap SettingsButton_TitleScreen");
		// While the settings popup is open it takes taps, and the title button behind it does not.
		Assert.True(Play.Taps("CloseButton_SettingsPopup"));
		Assert.False(Play.Taps("PlayButton_TitleScreen"));
		Play.Do("tap CloseButton_SettingsPopup");
		Assert.Null(Play.Find("SettingsPopup"));
		Assert.True(Play.Taps("PlayButton_TitleScreen"));

		// No on the exit popup only closes it, and Yes asks the engine to quit.
		Play.Do("tap BackButton_TitleScreen", "tap NoButton_ExitPopup");
		Assert.Null(Play.Find("ExitPopup"));
		Assert.False(Engine.quitRequested);
		Play.Do("tap BackButton_TitleScreen", "tap YesButton_ExitPopup");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void ScenesChangeBehindTheLoadingOverlayWithATip()
	{
		Play.Start();
		// Each row holds a command and the scene expected after it; null marks a step that only
		// opens a popup.
		var steps = new[]
		{
			new[] { "tap PlayButton_TitleScreen", "Upgrade" },
			new[] { "tap PlayButton_Upgrade", "LevelSelect" },
			new[] { "tap BackButton_Select", "Upgrade" },
			new[] { "tap PlayButton_Upgrade", "LevelSelect" },
			new[] { "tap Level01", "Level_1" },
			new[] { "tap PauseButton_InGame", null },
			new[] { "tap MenuButton_PausePopup", "Upgrade" },
			new[] { "tap BackButton_Upgrade", "TitleScreen" }
		};
		foreach (string[] step in steps)
		{
			Play.Do(step[0]);
			if (step[1] == null)
				continue;
			// After every scene change a tip from the settings list has been shown, and the
			// loading overlay has gone again.
			Assert.Equal(step[1], Engine.sceneName);
			Assert.Contains(Host.loadingTip, LevelsSettings.tipsOnLoading);
			Assert.Null(Play.Find("LoadingInterface"));
		}
		Assert.True(Play.Taps("PlayButton_TitleScreen"));
	}

	[Fact]
	public void ShopUpgradesTakeThePriceWhenTheMoneyIsThereAndHideWhenFull()
	{
		Play.Start();
		// Buying with the starting money leaves the upgrade at 0.
		Play.Do("tap PlayButton_TitleScreen", "tap BuyJumpUpgradeButton");
		SaveController save = Play.Save;
		Assert.Equal(0, save.jumpPowerUpgrade);

		save.money = 1000;
		// With 1000, jump and double jump are bought and special is not. That spends 600 in all,
		// leaving 400, and the next jump level is priced at 600.
		Play.Do("tap BuyJumpUpgradeButton", "tap BuyDoubleJumpUpgradeButton", "tap BuySpecialUpgradeButton");
		Assert.Equal(400, save.money);
		Assert.Equal(1, save.jumpPowerUpgrade);
		Assert.Equal(1, save.doubleJumpPowerUpgrade);
		Assert.Equal(0, save.specialPowerUpgrade);
		Assert.Equal("400", Play.Text("totalXP"));
		Assert.Equal("600", Play.Text("BuyJumpUpgradeButton", "PriceText"));
		// At jump level 1 the first slot shows full and the second shows empty.
		Transform slots = Play.Find("JumpPowerPanel").transform.Find("SlotsHolder");
		Assert.Equal("FullSlot", slots.GetChild(0).GetComponent<Image>().sprite.name);
		Assert.Equal("EmptySlot", slots.GetChild(1).GetComponent<Image>().sprite.name);
		// Each purchase is written to PlayerPrefs straight away.
		Assert.Equal(400, PlayerPrefs.GetInt("money"));
		Assert.Equal(1, PlayerPrefs.GetInt("doubleJumpPowerUpgrade"));

		// From level 9, the tenth purchase costs 7000, leaving 3000 of the 10000. At level 10 the
		// buy button is removed.
		save.money = 10000;
		save.specialPowerUpgrade = 9;
		Play.Do("tap BuySpecialUpgradeButton");
		Assert.Equal(10, save.specialPowerUpgrade);
		Assert.Equal(10, PlayerPrefs.GetInt("specialPowerUpgrade"));
		Assert.Equal(3000, save.money);
		Assert.Null(Play.Find("BuySpecialUpgradeButton"));
	}

	[Fact]
	public void ShopSkinsSelectBuyEquipUnlockByLikeAndTheRatePrompt()
	{
		Play.Start();
		// Selecting Skin3 shows its 1000 price, the selection marker and the lock.
		Play.Do("tap PlayButton_TitleScreen", "tap Skin3");
		SaveController save = Play.Save;
		Assert.Equal("1000", Play.Text("Buy", "PriceText"));
		Assert.True(Play.Find("Skin3").transform.Find("Selected").gameObject.activeSelf);
		Assert.NotNull(Play.Find("CharLock"));
		// Without money the buy leaves skin 3 locked at 1 and skin 1 equipped.
		Play.Do("tap BuyMaterialButton");
		Assert.Equal(1, save.skinOwned[3]);
		Assert.Equal(1, save.currentSkin);

		// With exactly 1000 the purchase goes through. Skin 3 becomes owned (0) and equipped,
		// money drops to 0, the model shows the skin, beautifull unlocks and the lock goes.
		save.money = 1000;
		Play.Do("tap Skin3", "tap BuyMaterialButton");
		Assert.Equal(0, save.skinOwned[3]);
		Assert.Equal(3, save.currentSkin);
		Assert.Equal(0, save.money);
		Assert.Equal("Skin3", Play.Find("PlayerModel").GetComponent<Renderer>().material.name);
		Assert.Contains("beautifull", Singleton<UM_GameServiceManager>.Instance.unlockedAchievements);
		Assert.Null(Play.Find("CharLock"));
		// The equipped skin survives leaving the shop and coming back.
		Play.Do("tap BackButton_Upgrade", "tap PlayButton_TitleScreen");
		Assert.Equal(3, save.currentSkin);

		Play.Do("tap Skin1");
		Assert.Equal(1, save.currentSkin);
		// The like button owns and equips skin 2, then disappears.
		Play.Do("tap Skin2", "tap likeButton");
		Assert.Equal(2, save.currentSkin);
		Assert.Equal(0, save.skinOwned[2]);
		Assert.Null(Play.Find("likeButton"));

		// Skins 4 and 5 are set to owned before buying Skin6 with 6000. That purchase unlocks
		// soFab and brings up a rate prompt, whose button prints an opened link and removes the
		// prompt.
		save.skinOwned[4] = save.skinOwned[5] = 0;
		save.money = 6000;
		Play.Do("tap Skin6", "tap BuyMaterialButton");
		Assert.Contains("soFab", Singleton<UM_GameServiceManager>.Instance.unlockedAchievements);
		Assert.Contains("[opens https://www.facebook.com/", Play.Printed("tap RateButton"));
		Assert.Null(Play.Find("RatePrompt"));
	}

	[Fact]
	public void ShopTabsAndArrowsSwitchWhatIsShownAndADragSpinsTheModel()
	{
		Play.Start();
		Play.Do("tap PlayButton_TitleScreen");
		// With two weapons, each move reaches an end and shows the arrow back.
		UpgradeController upgrade = Play.Find("Upgrade").GetComponent<UpgradeController>();
		upgrade.primaryWeapon = new[] { upgrade.primaryWeapon[0], upgrade.primaryWeapon[1] };
		upgrade.secondaryWeapon = new[] { upgrade.secondaryWeapon[0], upgrade.secondaryWeapon[1] };
		// The weapon tab replaces the armor tab and starts at the first weapon, with no left
		// arrow.
		Play.Do("tap WeaponButton_Upgrade");
		Assert.Null(Play.Find("ArmorTab"));
		Assert.Null(Play.Find("LeftArrow_PrimaryWeapon"));
		Play.Do("tap RightArrow_PrimaryWeapon");
		Assert.NotNull(Play.Find("PrimaryWeapon2"));
		Assert.Null(Play.Find("PrimaryWeapon1"));
		Assert.NotNull(Play.Find("LeftArrow_PrimaryWeapon"));
		Assert.Null(Play.Find("RightArrow_PrimaryWeapon"));
		Play.Do("tap LeftArrow_PrimaryWeapon");
		Assert.NotNull(Play.Find("RightArrow_PrimaryWeapon"));
		Assert.Null(Play.Find("LeftArrow_PrimaryWeapon"));
		// The secondary list moves on its own, independently of the primary one.
		Play.Do("tap RightArrow_SecondaryWeapon");
		Assert.NotNull(Play.Find("SecondaryWeapon2"));
		Assert.NotNull(Play.Find("LeftArrow_SecondaryWeapon"));
		Assert.Null(Play.Find("RightArrow_SecondaryWeapon"));

		// The armor tab replaces the weapon tab, and its right arrow shows Player2 in place of
		// Player1.
		Play.Do("tap ArmorsButton_Upgrade", "tap ArrowRight_Armor");
		Assert.Null(Play.Find("WeaponTab"));
		Assert.NotNull(Play.Find("Player2"));
		Assert.Null(Play.Find("Player1"));
		// A drag of 90 turns both the platform and the model to 90 degrees about y.
		Play.Do("drag 90");
		Assert.Equal(90, Play.Find("Platforma").transform.localEulerAngles.y, 3);
		Assert.Equal(90, Play.Find("PlayerModel").transform.localEulerAngles.y, 3);
	}

	[Fact]
	public void ARunMovesThePlayerJumpsFliesAndUpdatesTheHud()
	{
		Play.Start();
		Play.ToStage();
		Transform player = Play.Find("Player").transform;
		Transform alert = Play.Find("SpeedAlert").transform;
		// After a second of running, the speed alert sits at y 0 and the HUD shows the rounded x
		// as distance, the collected coins and a multiplier of 1. The destroyers trail the camera
		// by 20 to 20.5, and the field of view has moved off 60.
		Play.Do("wait 1");
		Assert.Equal(0, alert.localPosition.y, 3);
		Assert.Equal("DIST:" + Mathf.Round(player.position.x), Play.Text("distanceRunText"));
		Assert.True(LevelController.coinsPerLevel > 0);
		Assert.Equal(" :" + LevelController.coinsPerLevel, Play.Text("coinsText"));
		Assert.Equal("1", Play.Text("coinsMultiplicatorText"));
		float behindCamera = Play.Find("Camera").transform.position.x - Play.Find("Destroyers").transform.position.x;
		Assert.InRange(behindCamera, 20f, 20.5f);
		Assert.NotEqual(60, Camera.main.fieldOfView);

		// A second jump tap while airborne lifts the player higher still.
		Play.Do("tap JumpButton_InGameInterface", "wait 0.4");
		float height = player.position.y;
		Assert.True(height > 0);
		Play.Do("tap JumpButton_InGameInterface", "wait 0.1");
		Assert.True(player.position.y > height);

		// Holding special for a second drains about half the bar and keeps the player from
		// falling.
		Play.Do("hold SpecialButton_InGameInterface", "wait 1");
		Assert.InRange(Play.Find("specialPowerBar").transform.localScale.x, 0.4f, 0.6f);
		Assert.True(player.GetComponent<Rigidbody>().velocity.y >= 0);
		// Two seconds after release the player is back at y 0 and the alert is hidden.
		Play.Do("release SpecialButton_InGameInterface", "wait 2");
		Assert.Equal(0, player.position.y);
		Assert.False(alert.gameObject.activeSelf);
	}

	[Fact]
	public void PauseStopsTimeResumesAfterThePopupClosesRestartsAndGoesToTheMenu()
	{
		Play.Start();
		Play.ToStage();
		Play.Do("tap PauseButton_InGame");
		Transform player = Play.Find("Player").transform;
		// While paused, the player's x does not change and the pause button takes no taps.
		float x = player.position.x;
		Play.Do("wait 1");
		Assert.Equal(x, player.position.x);
		Assert.False(Play.Taps("PauseButton_InGame"));

		// Resume keeps time stopped for at least a frame and restarts it only once the popup has
		// finished closing.
		Engine.Tap(Play.Find("ResumeButton_PausePopup"));
		Engine.Frame();
		Assert.Equal(0, Time.timeScale);
		Host.Settle();
		Assert.Equal(1, Time.timeScale);
		Assert.True(Play.Taps("PauseButton_InGame"));

		Play.Do("wait 1", "tap PauseButton_InGame");
		x = player.position.x;
		// Restart reloads Level_1 with time running and the player behind where it paused.
		Play.Do("tap RestartButton_PausePopup");
		Assert.Equal("Level_1", Engine.sceneName);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Play.Find("Player").transform.position.x < x);
		Play.Do("tap PauseButton_InGame", "tap MenuButton_PausePopup");
		Assert.Equal("Upgrade", Engine.sceneName);
	}

	[Fact]
	public void GameOverPaysTheCoinsShowsTheRunAndSavesTheBests()
	{
		Play.Start();
		Play.ToStage();
		// 4990 is already collected before the run, so adding the run's coins unlocks
		// moneyIsPowerI.
		Play.Save.collectedMoney = 4990;
		// Twelve seconds end the run, and the run's coins are paid into money and saved.
		Play.Do("wait 12");
		int coins = (int)LevelController.coinsPerLevel;
		SaveController save = Play.Save;
		Assert.Equal(coins, save.money);
		Assert.Equal(coins, PlayerPrefs.GetInt("money"));
		Assert.Contains("moneyIsPowerI", Singleton<UM_GameServiceManager>.Instance.unlockedAchievements);
		Assert.Equal(coins.ToString(), Play.Text("GameOverPopup", "coinsText"));
		Assert.Equal(coins.ToString(), Play.Text("GameOverPopup", "totalCoinsText"));
		int distance = (int)Mathf.Round(PlayerController.distancePlayerRun);
		Assert.Equal(distance.ToString(), Play.Text("GameOverPopup", "distanceText"));
		Assert.Equal(PlayerController.score.ToString(), Play.Text("GameOverPopup", "scoreText"));
		// This run beats the zero bests, so NewBest shows and index 1 of both best arrays holds
		// it.
		Assert.NotNull(Play.Find("NewBest"));
		Assert.Equal(coins, PlayerPrefsX.GetIntArray("highScoreXP")[1]);
		Assert.Equal(distance, PlayerPrefsX.GetIntArray("highScoreDistance")[1]);

		// Leaderboards and achievements announce themselves in standard output.
		string printed = Play.Printed("tap LeaderBoard_GameOverPopup", "tap Achievement_GameOverPopup");
		Assert.Contains("[leaderboards]", printed);
		Assert.Contains("[achievements: ", printed);
		// Restart removes the popup and starts a fresh coin count.
		Play.Do("tap RestartButton_GameOverPopup");
		Assert.Null(Play.Find("GameOverPopup"));
		Assert.True(LevelController.coinsPerLevel < coins);
		// The second run is expected to pay as much as the first, so the shop total reads twice
		// the coins.
		Play.Do("wait 12", "tap MenuButton_GameOverPopup");
		Assert.Equal("Upgrade", Engine.sceneName);
		Assert.Equal((2 * coins).ToString(), Play.Text("totalXP"));
	}

	[Fact]
	public void TutorialsHoldThePlayerUntilTheirInputAndAreHiddenOnceDone()
	{
		Play.Start();
		// The tutorial pref is left unset so that the tutorials run.
		Play.ToStage(false);
		Rigidbody player = Play.Find("Player").GetComponent<Rigidbody>();
		Play.Do("wait 2");
		// While the jump panel shows, constraints stay at FreezePositionZ until the jump tap sets
		// them to None.
		Assert.True(Play.Find("JumpTutorialPanel").transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(RigidbodyConstraints.FreezePositionZ, player.constraints);
		Play.Do("tap JumpButton_InGameInterface");
		Assert.False(Play.Find("JumpTutorialPanel").transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(RigidbodyConstraints.None, player.constraints);

		Play.Do("wait 2");
		Assert.True(Play.Find("DJumpTutorialPanel").transform.GetChild(0).gameObject.activeSelf);
		// During the double-jump tutorial the player's x stays put until a touch.
		float x = player.transform.position.x;
		Play.Do("wait 1");
		Assert.Equal(x, player.transform.position.x);
		Play.Do("touch");
		Assert.Equal(RigidbodyConstraints.None, player.constraints);

		// The hold tutorial stops time until special is held. Half a second into the hold time
		// runs again and the tutorial is saved as 1.
		Play.Do("wait 2.5");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Play.Find("HoldTutorialPanel").transform.GetChild(0).gameObject.activeSelf);
		Play.Do("hold SpecialButton_InGameInterface", "wait 0.5");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));
		// After a restart no Tutorial object is left.
		Play.Do("release SpecialButton_InGameInterface", "tap PauseButton_InGame", "tap RestartButton_PausePopup");
		Assert.Null(Play.Find("Tutorial"));
	}

	[Fact]
	public void ProgressIsKeptForTheNextStartAndDeleteDataWipesIt()
	{
		string prefs = Play.TempFile();
		Play.Start(prefs);
		// 900 money buys one jump level for 300.
		Play.Save.money = 900;
		Play.Do("tap PlayButton_TitleScreen", "tap BuyJumpUpgradeButton");

		// A new start on the same file keeps the money, the upgrade and zero bests for the first
		// three entries.
		Play.Start(prefs);
		Assert.Equal(600, Play.Save.money);
		Assert.Equal(1, Play.Save.jumpPowerUpgrade);
		Assert.Equal(new[] { 0, 0, 0 }, Play.Save.highScoreXP.Take(3));

		// Deleting data removes money from the controller, from PlayerPrefs and from the file.
		Play.Start(prefs, true);
		Assert.Equal(0, Play.Save.money);
		Assert.False(PlayerPrefs.HasKey("money"));
		Assert.DoesNotContain("money", File.ReadAllText(prefs));
	}
}
