/*
 * Plays the game's sound effects and background music through four AudioSources and keeps the
 * player's sound on/off choice in PlayerPrefs. Awake reads the saved flags and mutes the effect
 * sources if sound is off. EnableSounds and DisableSounds each flip that flag, save it, and unmute
 * or mute the three effect sources. Clips and their volumes are looked up by name in soundsList.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : SingletonLoad<SoundManager>
{	
	[Header("Audio Sources")]
	public AudioSource musicSource;
	public AudioSource sfxSource;
	public AudioSource additionalSfxSource;
	public AudioSource overlappingSfxSource;

	/// <summary>
	/// These flags hold 1 or 0. Only the sound flag is written back to PlayerPrefs; music and
	/// vibrate change only in memory after loading.
	/// </summary>
	private int isMusicEnabled ;
	private int isSoundEnabled ;
	private int isVibrateEnabled;

	public SoundEffectsList soundsList;
		
	[Header("Audio Pitch Range")]	
	public float lowPitchRange = .95f;
	public float highPitchRange = 1.05f;	
	
	AudioSource[] audioSources;

	public override void Init ()
	{
	}

	/// <summary>
	/// Awake is overridden so that the singleton setup in base.Awake runs from Initialize before
	/// the saved settings are read.
	/// </summary>
	public override void Awake() {
		Initialize ();
	}

	public AudioSource GetAudioSource() {
		return sfxSource;
	}

	private void Initialize() {
		base.Awake ();
		// On first launch there is no key, so sound starts enabled. Without this step GetInt would
		// return 0 and sounds would start muted.
		if (!PlayerPrefs.HasKey ("is_sound_enabled")) {
			PlayerPrefs.SetInt("is_sound_enabled", 1);
		}
		LoadInitInfo ();
	}

	void LoadInitInfo() {
		// Music and vibrate default to 0 when never saved, so both read as off until
		// ResumeBackgroundMusic or EnableVibrate is called.
		isMusicEnabled = TTPlayerPrefs.GetInt ("musicEnabled", 0);
		isSoundEnabled = PlayerPrefs.GetInt ("is_sound_enabled");
		isVibrateEnabled = TTPlayerPrefs.GetInt("vibrateEnabled", 0);
		// This applies the saved off state to the sources at startup. DisableSounds also writes 0
		// back, which leaves the stored value as it was.
		if (!GetIsSoundEnabled ()) {
			DisableSounds ();
		}
	}

  	/// <summary>
  	/// One-shot effects go to sfxSource, so a new call cuts off whatever it was playing, including
  	/// a loop started by PlayLoopSound. Pitch is not reset here, so a value left by SetSourcePitch
  	/// or RandomizeSfx carries over.
  	/// </summary>
  	public void PlaySound(string name) {
		AudioSource audioSource = GetAudioSourceForConflictingSound (name);
		audioSource.loop = false;
		audioSource.clip = soundsList.GetAudioClip(name);
		audioSource.volume = soundsList.GetVolumeValue (name);
		audioSource.Play ();
	}
	
	public void PlayLoopSound(string name) {
		sfxSource.clip = soundsList.GetAudioClip(name);
		sfxSource.loop = true;
		// Loops use this fixed volume instead of the per-sound value from soundsList.
		sfxSource.volume = 0.8f;
		sfxSource.Play ();
	}

	public void StopSound(string name) {
		// The name only replaces the clip. sfxSource stops whatever it is playing, even a
		// different sound.
		sfxSource.clip = soundsList.GetAudioClip(name);
		sfxSource.loop = false;
		sfxSource.Stop ();
	}

	public void SetSourcePitch(float value) {
		sfxSource.pitch = value;
	}


	/// <summary>
	/// Every name maps to sfxSource.
	/// </summary>
	AudioSource GetAudioSourceForConflictingSound(string name) {
		return sfxSource;
	}

	public void PlayRandomSound(string name, int randomRangeMax) {
		additionalSfxSource.clip = soundsList.GetRandomAudioClip(name, randomRangeMax);
		additionalSfxSource.Play ();
	}

	/// <summary>
	/// additionalSfxSource lets a sound play alongside sfxSource, but two calls here still replace
	/// each other.
	/// </summary>
	public void PlayConflictingSound(string name) {
		additionalSfxSource.clip = soundsList.GetAudioClip(name);
		additionalSfxSource.Play ();
	}

	public void PlayOverlappingSound(string name) {
		overlappingSfxSource.clip = soundsList.GetAudioClip (name);
		overlappingSfxSource.Play ();
	}

	/// <summary>
	/// This unmutes the music source rather than restarting it, and the flag is not saved.
	/// </summary>
	public void ResumeBackgroundMusic() {
		isMusicEnabled = 1;
		musicSource.mute = false;
	}

	public void StopBackgroundMusic() {
		isMusicEnabled = 0;
		musicSource.mute = true;
	}

	public void EnableSounds() {
		isSoundEnabled = 1;


		PlayerPrefs.SetInt("is_sound_enabled", isSoundEnabled);
		sfxSource.mute = false;
		additionalSfxSource.mute = false;
		overlappingSfxSource.mute = false;
	}

	public void DisableSounds() {
		isSoundEnabled = 0;

    
		PlayerPrefs.SetInt("is_sound_enabled", isSoundEnabled);
		sfxSource.mute = true;
		additionalSfxSource.mute = true;
		overlappingSfxSource.mute = true;
	}

	public void EnableVibrate() {
		isVibrateEnabled = 1;
	}

	public void DisableVibrate() {
		isVibrateEnabled = 0;
	}

	public bool GetIsSoundEnabled() {
		return isSoundEnabled == 1;
	}

	public bool GetIsMusicEnabled() {
		return isMusicEnabled == 1;
	}

	public bool IsiPhoneXGeneration() {
		// The float cast avoids integer division. For example, 1080x2340 gives 2.167, inside the
		// open range 2.1 to 2.2, so the result is true; 1080x1920 gives 1.78, so it is false.
		float screenHeightToWidth = Screen.height / (float)Screen.width;
		if (screenHeightToWidth > 2.1 && screenHeightToWidth < 2.2) {
			return true;
		}
		return false;
	}

	public void RandomizeSfx(params AudioClip[] clips) {
		// The int form of Random.Range excludes the max, so the index runs from 0 to Length-1.
		// With no clips it returns 0, and clips[0] throws.
		int randomIndex = Random.Range(0, clips.Length);
		float randomPitch = Random.Range(lowPitchRange, highPitchRange);

		sfxSource.pitch = randomPitch;
		sfxSource.clip = clips[randomIndex];
		sfxSource.Play();
	}

	/// <summary>
	/// The null checks let pausing run even when a source is unassigned. Pause keeps the playback
	/// position for UnPauseSoundEffects.
	/// </summary>
	public void PauseSoundEffects() {
		if (musicSource != null) {
			musicSource.Pause ();
		}
		if (sfxSource != null) {
			sfxSource.Pause ();
		}
		if (additionalSfxSource != null) {
			additionalSfxSource.Pause ();
		}
		if (overlappingSfxSource != null) {
			overlappingSfxSource.Pause ();
		}
	}

	public void UnPauseSoundEffects() {
		if (musicSource != null) {
			musicSource.UnPause ();
		}
		if (sfxSource != null) {
			sfxSource.UnPause ();
		}
		if (additionalSfxSource != null) {
			additionalSfxSource.UnPause ();
		}
		if (overlappingSfxSource != null) {
			overlappingSfxSource.UnPause ();
		}
	}
}
