/*
 * Checks the sound, tween and asset controllers by calling them directly on a game booted with
 * Play.Start. It then steps single frames with Engine.Frame or typed waits and reads the
 * AudioSource, transform, Image and callback fields those calls change. Some checks set
 * Time.timeScale to zero first, so fades and tweens are expected to advance even while the game is
 * paused.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The sound, tween and interface-swap calls that the other scripts make.
/// </summary>
public class CallTests
{
	/// <summary>
	/// Target for the callbacks that the tween test names by string. Done records that the move
	/// finished and OnSize keeps the last value it was sent, so the assertions can see that both
	/// calls arrived.
	/// </summary>
	class Receiver : MonoBehaviour
	{
		public bool done;
		public Vector2 size;

		void Done()
		{
			done = true;
		}

		void OnSize(Vector2 value)
		{
			size = value;
		}
	}

	[Fact]
	public void ANewLoopWhileOnePlaysFadesTheOldOutThenTheNewIn()
	{
		Play.Start();
		Play.Do("wait 1");
		SoundController sound = GameController.current.GetSoundController();
		AudioSource loop = sound.loopAudioSource;
		// A second after launch the music has faded in to 0.2, compared to one decimal place.
		Assert.Equal(0.2f, loop.volume, 1);
		sound.AddLoopSound(GameController.soundHolder, "ButtonSound");
		// One frame after the request the old clip is still playing, and its volume is already
		// dropping.
		Engine.Frame();
		Assert.Equal("MainSound", loop.clip.name);
		Assert.True(loop.volume < 0.2f);
		// A tenth of a second later the new clip has taken over but is still below 0.2, so it
		// fades up rather than starting at full volume.
		Play.Do("wait 0.1");
		Assert.Equal("ButtonSound", loop.clip.name);
		Assert.True(loop.volume < 0.2f);
		Play.Do("wait 1");
		Assert.Equal(0.2f, loop.volume, 1);
	}

	[Fact]
	public void SoundOnOffVolumeAndMute()
	{
		Play.Start();
		Play.Do("tap SettingsButton_TitleScreen", "wait 1");
		SoundController sound = GameController.current.GetSoundController();
		AudioSource loop = sound.loopAudioSource;
		AudioSource fx = sound.fxAudioSource;
		// Each call flips its channel. The first pair silences both sources, and the second
		// restores music to 0.2 and effects to 0.8.
		sound.ChangeMusicState();
		sound.ChangeFxState();
		Engine.Frame();
		Assert.Equal(0, loop.volume);
		Assert.Equal(0, fx.volume);
		sound.ChangeMusicState();
		sound.ChangeFxState();
		Engine.Frame();
		Assert.Equal(0.2f, loop.volume, 3);
		Assert.Equal(0.8f, fx.volume, 3);

		// The setters clamp to the range 0 to 1, so 5 becomes 1 and -5 becomes 0.
		sound.SetFxVolume(5);
		Assert.Equal(1, sound.GetFxVolume());
		sound.SetMusicVolume(-5);
		Assert.Equal(0, sound.GetMusicVolume());
		sound.SetMusicVolume(0.7f);
		// On the next frame the loop has left its set volume of 0.7, and it is back at 0.7 within
		// half a second.
		sound.FadeOutLoop();
		Engine.Frame();
		Assert.NotEqual(0.7f, loop.volume);
		Play.Do("wait 0.5");
		Assert.Equal(0.7f, loop.volume, 3);

		// Muting stops the loop and zeroes effects. Resuming restarts the loop and puts effects
		// back at the clamped 1, with music at 0.7 a frame later.
		sound.MuteAllSounds();
		Assert.False(loop.isPlaying);
		Assert.Equal(0, fx.volume);
		sound.ResumeAllSounds();
		Assert.True(loop.isPlaying);
		Assert.Equal(1, fx.volume);
		Engine.Frame();
		Assert.Equal(0.7f, loop.volume, 3);

		sound.FadeInSoundEffect(fx, 0.5f);
		Assert.True(fx.volume < 0.1f);
		// With the time scale at zero, the 0.5 second fade is mid-way after 0.25 seconds and full
		// at 1 after 0.75 seconds.
		Time.timeScale = 0;
		Play.Do("wait 0.25");
		Assert.InRange(fx.volume, 0.3f, 0.7f);
		Play.Do("wait 0.5");
		Assert.Equal(1, fx.volume);
	}

	[Fact]
	public void TweensReachTheirEndAndCallBackAlsoWhilePaused()
	{
		Play.Start();
		TweenController tween = GameController.current.GetTweenController();
		GameObject box = new GameObject("Box", typeof(RectTransform), typeof(Receiver));
		Image tinted = new GameObject("Tinted", typeof(Image)).GetComponent<Image>();
		Image faded = new GameObject("Faded", typeof(Image)).GetComponent<Image>();
		// Every tween started below must finish while the game is paused.
		Time.timeScale = 0;
		// Moves the box to (10, 20, 0) over 0.5 seconds, then calls Done on its Receiver.
		tween.MakeTween(MoveTween.MoveTo, box, 10, 20, 0, 0.5f, iTween.EaseType.easeOutCubic, true, "Done", box);
		tween.ValueTo(Vector2.zero, new Vector2(100, 50), 0.5f, "OnSize", box);
		tween.MakeTween(new Color(1, 0, 0), ColorTween.ColorTo, tinted.gameObject, 0.5f, "linear", "OnCompleteTween");
		tween.MakeTween(FadeTween.FadeTo, faded.gameObject, 0.25f, 0.5f);
		tween.MakeTween(MoveTween.ScaleTo, faded.gameObject, 2, 2, 2, 0.5f);
		Engine.Frame();
		Assert.False(box.GetComponent<Receiver>().done);

		string logged = Play.Logged(() => Host.Wait(1));
		Assert.Equal(new Vector3(10, 20, 0), box.transform.localPosition);
		Assert.True(box.GetComponent<Receiver>().done);
		Assert.Equal(new Vector2(100, 50), box.GetComponent<Receiver>().size);
		Assert.Equal(0, tinted.color.g);
		Assert.Equal(0.25f, faded.color.a, 3);
		// Three "Tween Complete" lines are expected on standard error during the one-second wait,
		// counted as the number of Split pieces less one.
		Assert.Equal(3, logged.Split("Tween Complete").Length - 1);
	}

	[Fact]
	public void InterfacesSwapInTheSceneAndInANewScene()
	{
		Play.Start();
		AssetsController assets = GameController.current.GetAssetsController();
		InterfacesName announced = InterfacesName.TitleScreen;
		int announcements = 0;
		// Counts every announcement, so the end can check that each load sent exactly one.
		assets.onInterfaceWasLoaded += screen => { announced = screen; announcements++; };
		// Swaps interfaces within the current scene, so the title screen object goes and
		// LevelSelect appears.
		assets.LoadNewInterface(InterfacesName.LevelSelect, Play.Find("TitleScreen"));
		Host.Settle();
		Assert.Null(Play.Find("TitleScreen"));
		Assert.NotNull(Play.Find("LevelSelect"));
		Assert.Equal(InterfacesName.LevelSelect, announced);

		// Loads Upgrade as a new scene carrying the in-game interface, which drops the LevelSelect
		// object from the previous scene.
		assets.LoadInterfaceInNewScene(SceneNames.Upgrade, InterfacesName.InGameInterface);
		Host.Settle();
		Assert.Equal("Upgrade", Engine.sceneName);
		Assert.Null(Play.Find("LevelSelect"));
		Assert.NotNull(Play.Find("InGameInterface").GetComponent<InGameController>());
		Assert.Equal(InterfacesName.InGameInterface, announced);
		Assert.Equal(2, announcements);
	}
}
