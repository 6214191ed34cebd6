/*
 * Keeps the sound toggle button in step with SoundManager. On enable it switches the button off if
 * sound is saved as off, and each click flips both the button and the saved setting.
 */
using UnityEngine;

public class SettingsScreen : MonoBehaviour {

	public ToggleButton soundsButton;

	void OnEnable() {
		if (!SoundManager.Instance.GetIsSoundEnabled () && soundsButton.isOn) {
			soundsButton.Toggle ();
		}
	}

	public void OnSoundButtonClicked() {
		ToggleSounds ();
	}

	void ToggleSounds() {

		if (soundsButton.isOn) {
			soundsButton.Toggle ();
			SoundManager.Instance.DisableSounds ();
		} else {
			soundsButton.Toggle ();
			SoundManager.Instance.EnableSounds ();
		}
	}
}
