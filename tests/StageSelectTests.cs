/*
 * Checks stage selection: which stage shows, browsing by drag, unlocking with money and starting a
 * stage. Stage reads the shown stage from its description and the strip's offset. Drag queues raw
 * touches, one per frame, so the length and speed of a swipe can be set.
 */
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class StageSelectTests
{
	/// <summary>
	/// Each stage after the first shifts the strip by -292 in x, so stage 3 sits at -584.
	/// </summary>
	static void Stage(int shown)
	{
		Assert.StartsWith("STAGE " + shown, Play.Text("levelDescriptionText"));
		Assert.Equal(-292 * (shown - 1), Play.Find("LevelsHolder").transform.localPosition.x, 3);
	}

	/// <summary>
	/// Queues a Began touch at (540, 960), then frames evenly spaced steps to 540 + dx, the last
	/// one Ended. Drag(-300, 6) moves 50 per frame and ends at x 240.
	/// </summary>
	static void Drag(float dx, int frames)
	{
		Input.touchQueue.Enqueue(new[] { new Touch { position = new Vector2(540, 960), phase = TouchPhase.Began } });
		for (int i = 1; i <= frames; i++)
			Input.touchQueue.Enqueue(new[] { new Touch { position = new Vector2(540 + dx * i / frames, 960), phase = i < frames ? TouchPhase.Moved : TouchPhase.Ended } });
	}

	[Fact]
	public void StageSelectShowsTheStageBrowsesUnlocksWithMoneyAndPlays()
	{
		Play.Start();
		Play.Save.highScoreXP[1] = 12;
		Play.Save.highScoreDistance[1] = 80;
		Play.Save.money = 4000;
		Play.Do("tap PlayButton_TitleScreen", "tap PlayButton_Upgrade");
		Stage(1);
		Assert.Equal("12", Play.Text("highScoreXPText"));
		Assert.Equal("80", Play.Text("highScoreDistanceText"));
		Assert.Equal("4000", Play.Text("totalXP"));
		Assert.True(Play.Taps("Level01"));
		Assert.Null(Play.Find("UnlockLevelHolder"));

		Play.Do("drag -300");
		Stage(2);
		Assert.Equal("5000", Play.Text("UnlockLevButton", "PriceText"));
		Assert.False(Play.Taps("Level01") || Play.Taps("Level02"));
		// 4000 falls short of the 5000 price, so nothing changes. With 6000 the unlock leaves 1000
		// and saves the stage's price as 0.
		Play.Do("tap UnlockLevButton");
		Assert.Equal(4000, Play.Save.money);
		Assert.False(Play.Taps("Level02"));

		Play.Save.money = 6000;
		Play.Do("tap UnlockLevButton");
		Assert.Equal(1000, Play.Save.money);
		Assert.Equal("1000", Play.Text("totalXP"));
		Assert.Equal(0, PlayerPrefsX.GetIntArray("levelsUnlockPrice")[2]);
		Assert.Contains("level2unlocked", Analytics.events);
		Assert.Null(Play.Find("UnlockLevelHolder"));
		Play.Do("tap Level02");
		Assert.Equal("Level_2", Engine.sceneName);

		Play.Do("tap PauseButton_InGame", "tap MenuButton_PausePopup", "tap PlayButton_Upgrade");
		Stage(2);
		Assert.True(Play.Taps("Level02"));
		Play.Do("tap BackButton_Select");
		Assert.Equal("Upgrade", Engine.sceneName);
	}

	[Fact]
	public void OnlyAFastLongDragSwipesOneStageAtATimeAndNotPastEitherEnd()
	{
		Play.Start();
		Play.Do("tap PlayButton_TitleScreen", "tap PlayButton_Upgrade", "drag -40");
		Stage(1);
		// Covering 300 over 20 frames is too slow to count as a swipe.
		Drag(-300, 20);
		Host.Settle();
		Stage(1);
		Play.Do("drag 300");
		Stage(1);

		// Two quick drags queued together move only one stage. A further left drag then stops at
		// stage 3.
		Drag(-300, 6);
		Drag(-300, 6);
		Host.Settle();
		Stage(2);
		Play.Do("drag -300");
		Stage(3);
		Play.Do("drag -300");
		Stage(3);
		Play.Do("drag 300");
		Stage(2);
	}
}
