/*
 * Manages four AudioSources: looping music, effects played as one-shots or loops, and two looping
 * special channels. Each Add method creates its source on the given holder object when that source
 * is missing. Most public calls only set flags (fadeOutLoop, fadeOutFx, fadeIn, startNewLoop,
 * volumeChanged), and Update consumes them every frame. Update steps the fades, starts a queued
 * loop once a fade-out ends, and applies new volumes while nothing is fading or muted. fxVolume
 * and musicVolume stay within 0 to 1 and drop to 0 while their channel is switched off.
 */
using UnityEngine;
using System;

public class SoundController : MonoBehaviour
{
	private float fxVolume;
	private float musicVolume;

	private float currentFxVolume;
	private float currentMusicVolume;

	private bool fxOn;
	private bool musicOn;

	private GameObject cameraRef;

	public AudioSource loopAudioSource;
	public AudioSource fxAudioSource;
	public AudioSource specialAudioSource;
	public AudioSource specialPowerAudioSource;

	private float fadeInTime;
	private float fadeOutTime;
	private bool fadeOutLoop = false;
	private bool fadeIn = false;

	UnityEngine.Object loadedSound;

	private bool fadeOutComplete;
	private bool startNewLoop;

	private bool stopAllSounds = false;

	private bool fadeOutFx;

	private bool canStartSound;

	private bool volumeChanged;

	private void Start()
	{
		// canStartSound gates AddFxSound. StopSoundsWithFade clears it, and a fade-out reaching
		// its cutoff sets it again.
		canStartSound = true;

		fadeInTime = 1f;
		// A fade-out removes deltaTime/0.35 per frame, about 2.86 per second, so full volume
		// reaches the 0.1 cutoff in about 0.32 s. fadeInTime is passed to FadeInSound, but its
		// step ignores it.
		fadeOutTime = 0.35f;
	}

	public void InitializeSoundManager(float _fxVolume, float _musicVolume)
	{
		
		// The current* copies remember the level to restore when a channel is switched back on by
		// ChangeFxState or ChangeMusicState.
		fxVolume = currentFxVolume = _fxVolume;
		musicVolume = currentMusicVolume = _musicVolume;

		// A zero volume leaves fxOn false, so the first ChangeFxState turns effects "on" at volume
		// 0.
		if (fxVolume > 0)
		{
			fxOn = true;
		}

		if (musicVolume > 0)
		{
			musicOn = true;
		}
	}

	public float GetMusicVolume()
	{
		return musicVolume;
	}

	public float GetFxVolume()
	{
		return fxVolume;
	}

	/// <summary>
	/// Adds a signed step and clamps the result to 0..1, so 0.9 + 0.2 gives 1. The source picks up
	/// the new level in Update through volumeChanged.
	/// </summary>
	public void SetMusicVolume(float adjustPercent)
	{
		float volume = musicVolume;
		volume += adjustPercent;
		print(volume);

		if (volume > 1)
		{
			volume = 1;
		}

		if (volume < 0)
		{
			volume = 0;
		}

		volumeChanged = true;
		musicVolume = volume;
	}

	public void SetFxVolume(float adjustPercent)
	{
		float volume = fxVolume;
		volume += adjustPercent;
		if (volume > 1)
		{
			volume = 1;
		}
		
		if (volume <= 0)
		{
			volume = 0;
		}

		volumeChanged = true;
		fxVolume = volume;
	}

	/// <summary>
	/// Switching off stashes the level and zeroes fxVolume; switching on restores it. A level of
	/// 0.6 goes to 0 and then back to 0.6. GetFxVolume reports 0 while the channel is off.
	/// </summary>
	public void ChangeFxState()
	{
		if (fxOn)
		{
			currentFxVolume = fxVolume;
			fxVolume = 0;
			fxOn = false;
		}
		else
		{
			fxVolume = currentFxVolume;
			fxOn = true;
		}
		volumeChanged = true;
	}

	public void ChangeMusicState()
	{

		if (musicOn)
		{
			currentMusicVolume = musicVolume;
			musicOn = false;
			musicVolume = 0;
		}
		else
		{
			musicOn = true;
			musicVolume = currentMusicVolume;
		}
		volumeChanged = true;
	}

	/// <summary>
	/// Order matters. Fades step first, then a finished fade-out with a queued loop starts the new
	/// clip and begins its fade-in. Plain volume updates wait until no fade, fx fade-out or mute is
	/// active, so they never override a fade in progress.
	/// </summary>
	private void Update()
	{
		if(fadeOutLoop)
		{
			FadeOutSound(loopAudioSource, fadeOutTime);
		}

		if(fadeOutFx)
		{
			FadeOutSound(fxAudioSource, fadeOutTime);
		}

		if(fadeIn)
		{
			FadeInSound(loopAudioSource, fadeInTime);
		}

		// fadeOutComplete is set by a finished fade of either the loop or the effects channel. A
		// pending startNewLoop therefore starts after whichever of the two completes first.
		if(fadeOutComplete && startNewLoop)
		{
			fadeOutComplete = false;
			startNewLoop = false;
			fadeIn = true;
			StartLoopSound();
		}

		if(!fadeIn && !fadeOutLoop && !stopAllSounds && !fadeOutFx && volumeChanged)
		{
			if(fxAudioSource)
			{
				fxAudioSource.volume = fxVolume;
			}

			if(loopAudioSource)
			{
				loopAudioSource.volume = musicVolume;
			}

			volumeChanged = false;
		}


	}

	/// <summary>
	/// Loads an AudioClip from Resources, joining folderName and soundName with a slash when a
	/// folder is given. Resources.Load returns null for a missing asset rather than throwing, so
	/// callers get null back.
	/// </summary>
	public UnityEngine.Object LoadSoundByName(string soundName, string folderName = "")
	{
		UnityEngine.Object newSound = null;
		if( folderName == string.Empty)
		{
			try
			{
				newSound = Resources.Load(soundName,typeof(AudioClip));
			}
			catch
			{
				Debug.Log("Error loading " + soundName);
			}
		}
		else
		{
			try
			{
				newSound = Resources.Load(folderName + "/" + soundName,typeof(AudioClip));
			}
			catch
			{
				Debug.Log("Error loading texture " + soundName + " in folder " + folderName);
			}
		}

		return  newSound;
	}



	/// <summary>
	/// With _fadeIn false the clip starts immediately. Otherwise a playing loop fades out first and
	/// the new clip is queued through startNewLoop, while a silent source starts at 0 and fades in.
	/// The queued clip lives in loadedSound until Update starts it, so an AddLoopSound,
	/// AddSpecialSound or AddSpecialPowerSound call in between replaces it.
	/// </summary>
	public void AddLoopSound(GameObject soundHolder, string sound, bool _fadeIn = true, bool loop = true)
	{
		try
		{
			loadedSound = LoadSoundByName(sound, "Sounds");	

			if(loopAudioSource == null)
			{
				loopAudioSource = soundHolder.AddComponent<AudioSource>();
			}

			// Starts at 0 so Update's FadeInSound can ramp it up to musicVolume; a playing loop
			// keeps its volume to fade out from.
			if(!stopAllSounds && !loopAudioSource.isPlaying)
			{
				loopAudioSource.volume = 0;
			}

			if(!_fadeIn)
			{
				StartLoopSound(loop);
			}
			else
			{
				if(loopAudioSource.isPlaying)
				{
					fadeOutLoop = true;
					fadeOutComplete = false;
					startNewLoop = true;
				}
				else
				{
					loopAudioSource.volume = 0;
					fadeIn = true;
					StartLoopSound(loop);
				}
			}
		}
		catch
		{
			Debug.Log("something is wrong with " + loadedSound.name);
		}
		
	}

	/// <summary>
	/// Unless sounds are muted, the source restarts at volume 0, so it stays silent until
	/// SetVolumeOnSpecialSound raises it.
	/// </summary>
	public void AddSpecialSound(GameObject soundHolder, string sound)
	{
		loadedSound = LoadSoundByName(sound, "Sounds");	
		if(specialAudioSource == null)
		{
			specialAudioSource = soundHolder.AddComponent<AudioSource>();
		}

		if(!stopAllSounds)
		{
			specialAudioSource.volume = 0;
		}

		specialAudioSource.clip = (AudioClip)loadedSound;
		specialAudioSource.loop = true;
		specialAudioSource.playOnAwake = true;
		specialAudioSource.Play();
	}

	public void AddSpecialPowerSound(GameObject soundHolder, string sound)
	{
		loadedSound = LoadSoundByName(sound, "Sounds");	
		if(specialPowerAudioSource == null)
		{
			specialPowerAudioSource = soundHolder.AddComponent<AudioSource>();
		}
		
		if(!stopAllSounds)
		{
			specialPowerAudioSource.volume = 0;
		}

		specialPowerAudioSource.clip = (AudioClip)loadedSound;
		specialPowerAudioSource.loop = true;
		specialPowerAudioSource.playOnAwake = true;
		specialPowerAudioSource.Play();
	}

	public void SetVolumeOnSpecialSound(float value)
	{
		specialAudioSource.volume = value;
	}

	public void SetVolumeOnSpecialPowerSound(float value)
	{
		specialPowerAudioSource.volume = value;
	}

	/// <summary>
	/// The call is ignored while canStartSound is false, that is, during a StopSoundsWithFade
	/// fade-out. A one-shot plays at the source's current volume, so while sounds are muted it
	/// plays at 0. loop=true instead replaces the source's clip.
	/// </summary>
	public void AddFxSound(GameObject soundHolder, string _sound, bool loop = false)
	{
		UnityEngine.Object newSound = LoadSoundByName(_sound, "Sounds");	
		if(newSound == null)
		{
			Debug.LogError("nu exista sunetu Sounds/" + _sound);
		}
		try
		{
			if(canStartSound)
			{
				if(fxAudioSource == null)
				{
					fxAudioSource = soundHolder.AddComponent<AudioSource>();
				}

				if(!stopAllSounds)
				{
					fxAudioSource.volume = fxVolume;
				}



				if(!loop)
				{
					fxAudioSource.PlayOneShot((AudioClip)newSound, fxAudioSource.volume);
				}
				else
				{
					fxAudioSource.clip = (AudioClip)newSound;
					fxAudioSource.loop = true;
					fxAudioSource.playOnAwake = true;
					fxAudioSource.Play();
				}
			}
		}
		catch
		{
			Debug.Log("something is wrong with " + newSound.name);
		}

	}

	/// <summary>
	/// Plays whatever loadedSound holds at this moment without touching volume, so callers set the
	/// volume or fadeIn beforehand.
	/// </summary>
	private void StartLoopSound(bool loop = true)
	{
		loopAudioSource.clip = (AudioClip)loadedSound;
		loopAudioSource.loop = loop;
		loopAudioSource.playOnAwake = true;
		loopAudioSource.Play();
	}

	/// <summary>
	/// Only raises flags. Update performs both fades, and canStartSound returns to true once a fade
	/// reaches the cutoff.
	/// </summary>
	public void StopSoundsWithFade()
	{
		canStartSound = false;
		
		if(loopAudioSource != null)
		{
			fadeOutLoop = true;
		}
		
		if(fxAudioSource != null)
		{
			fadeOutFx = true;
		}
	}

	/// <summary>
	/// Pauses rather than stops, so ResumeAllSounds can continue playback. stopAllSounds also keeps
	/// Update from reapplying volumes and ends any FadeInSound at once.
	/// </summary>
	public void MuteAllSounds()
	{
		stopAllSounds = true;
		loopAudioSource.volume = 0;
        if (loopAudioSource.isPlaying == true)
        {
            loopAudioSource.Pause();
        }

		fxAudioSource.volume = 0;

        if(fxAudioSource.isPlaying == true)
		{
			fxAudioSource.Pause();
        }
    }

    /// <summary>
    /// Unlike MuteAllSounds, this stops the loop, drops its clip and leaves stopAllSounds
    /// unchanged. Any exception, for example when fxAudioSource was never created, is swallowed
    /// after the loop has already been silenced.
    /// </summary>
    public void StopAllSounds()
    {
        try
        {
            if (loopAudioSource != null)
            {
                loopAudioSource.volume = 0;
                if (loopAudioSource.isPlaying == true)
                {
                    loopAudioSource.Stop();
                    loopAudioSource.clip = null;
                }
            }

            fxAudioSource.volume = 0;

            if (fxAudioSource.isPlaying == true)
            {
                fxAudioSource.Stop();
            }
        }

        catch
        {
           
        }
    }

	/// <summary>
	/// Undoes MuteAllSounds only; the loop returns to musicVolume in the next Update.
	/// </summary>
	public void ResumeAllSounds()
	{
		if(stopAllSounds)
		{
			stopAllSounds = false;
			volumeChanged = true;
			loopAudioSource.Play();

			fxAudioSource.volume = fxVolume;
			fxAudioSource.Play();
		}

	}

	/// <summary>
	/// Linear fade that subtracts deltaTime/fadeTime each frame. When time is frozen it uses
	/// 0.02/fadeTime instead, so the fade still progresses. With fadeTime 0.35 and a 0.02 s frame,
	/// each step is about 0.057. At or below 0.1 the volume snaps to 0 and the flag for the
	/// matching source is cleared.
	/// </summary>
	private void FadeOutSound(AudioSource targetAudioSource, float fadeTime)
	{
	
	if(targetAudioSource != null)
		{	
			if(targetAudioSource.volume > 0.1)
			{
				if(Time.deltaTime == 0)
				{
					targetAudioSource.volume -= 0.02f/fadeTime;
				}
				else
				{
					targetAudioSource.volume -= (Time.deltaTime)/fadeTime;
				}
			}	
			else
			{
				canStartSound = true;
				targetAudioSource.volume = 0;
				fadeOutComplete = true;
				if(targetAudioSource == loopAudioSource)
				{
					fadeOutLoop = false;
				}
				else if(targetAudioSource == fxAudioSource)
				{
					fadeOutFx = false;
				}
			}
		}
	}

	/// <summary>
	/// Raises the volume by deltaTime per frame regardless of fadeTime, so reaching a musicVolume
	/// of 0.8 takes about 0.8 s of scaled time. While muted, the fade ends immediately.
	/// </summary>
	private void FadeInSound(AudioSource targetAudioSource, float fadeTime)
	{
		float volume;

		if(targetAudioSource == loopAudioSource)
		{
			volume = musicVolume;
    	}
		else
		{
			volume = fxVolume;
		}

		if(!stopAllSounds)
		{
			if( targetAudioSource.volume < volume)
			{
				targetAudioSource.volume += Time.deltaTime;
			}
			else
			{
				fadeIn = false;
			}
		}

		else
		{
			fadeIn = false;
		}
	}

	/// <summary>
	/// Restarts the source from 0 and ramps it to 1 regardless of fxVolume. With fadeTime 2 it
	/// gains 0.5 per real second.
	/// </summary>
	public void FadeInSoundEffect(AudioSource targetAudioSource, float fadeTime)
	{
		targetAudioSource.volume = 0;
		targetAudioSource.Play();
		float volume = 1;
		// Steps once a frame in unscaled time, so the fade also runs while the game is paused.
		System.Collections.IEnumerator Fade()
		{
			while( targetAudioSource.volume < volume)
			{
				targetAudioSource.volume += Time.unscaledDeltaTime/fadeTime;
				yield return null;
			}
		}
		StartCoroutine(Fade());
	}

	public void StopFxSounds()
	{
		if(fxAudioSource != null)
		{
			fxAudioSource.Stop();
		}
	}

	public void StopMusic()
	{
		if(loopAudioSource != null)
		{
			loopAudioSource.Stop();
		}
	}

	/// <summary>
	/// Nothing is queued or stopped here, so the loop keeps playing at volume 0 once the fade
	/// finishes.
	/// </summary>
	public void FadeOutLoop()
	{
		fadeOutLoop = true;
	}

	/// <summary>
	/// Ramps loopAudioSource from its current volume toward musicVolume. The source is not started
	/// here.
	/// </summary>
	public void FadeInLoop()
	{
		fadeIn = true;
	}
}
