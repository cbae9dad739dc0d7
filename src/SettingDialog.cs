/*
 * Binds the settings dialog's sound and music sliders, mute toggles and tutorial toggle to the
 * levels saved through UtilsGame, and pushes each change to the audio managers when they exist.
 * Start loads the saved state once, and the handlers then keep each slider and its mute toggle
 * consistent, with a toggle on exactly when its level is 0 or below.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingDialog : MonoBehaviour {
	[Header("SETTING DIALOG")]
	public Slider sliderMusic;
	public Slider sliderSound;
	public Toggle toggleTutourial;
	public Dropdown dropdownLanguage;
	public Toggle tg_Sound;
	public Toggle tg_Music;

	void Start () {

		float sound = UtilsGame.Sound ();
		float music = UtilsGame.Music ();

		// Levels run from 0 to 100, and a saved level of 0 or less shows the mute toggle on.
		sliderMusic.maxValue = 100;
		sliderMusic.value = music;
		sliderSound.maxValue = 100;
		sliderSound.value = sound;

		if (music <= 0) {
			tg_Music.isOn = true;
		} else {
			tg_Music.isOn = false;
		}
		if (sound <= 0) {
			tg_Sound.isOn = true;
		} else {
			tg_Sound.isOn = false;
		}
		toggleTutourial.isOn = UtilsGame.GetTutorial ();

	}

	public void ToggleValueChanged_Sound () {
		// Muting forces the slider to 0, and unmuting sets it to 100 rather than to a level chosen
		// earlier, so the saved value and the manager's value are the same whole number here.
		if (tg_Sound.isOn) {
			sliderSound.value = 0;
			UtilsGame.setSound ((int)sliderSound.value);
			if (SoundManager.Instance != null) {
				SoundManager.Instance.setSound (sliderSound.value);
			}
		} else {
			sliderSound.value = 100;
			UtilsGame.setSound ((int)sliderSound.value);
			if (SoundManager.Instance != null) {
				SoundManager.Instance.setSound (sliderSound.value);
			}
		}
	}
	public void ToggleValueChanged_Music () {
		if (tg_Music.isOn) {
			sliderMusic.value = 0;
			UtilsGame.setMusic ((int)sliderMusic.value);
			if (MusicManager.Instance != null) {
				MusicManager.Instance.setMusic (sliderMusic.value);
			}
		} else {
			sliderMusic.value = 100;
			UtilsGame.setMusic ((int)sliderMusic.value);
			if (MusicManager.Instance != null) {
				MusicManager.Instance.setMusic (sliderMusic.value);
			}
		}
	}

	public void setSliderSound (Slider slider) {
		if (slider != null) {
			// Dragging to 0 turns the mute toggle on, and that can call ToggleValueChanged_Sound,
			// which saves 0 again. Dragging up turns it off silently, keeping the level chosen.
			if (slider.value <= 0) {
				tg_Sound.isOn = true;
			} else {
				tg_Sound.SetIsOnWithoutNotify (false);
			}
			// The cast truncates, so a slider at 37.8 saves 37 while the manager gets 37.8.
			UtilsGame.setSound ((int)slider.value);
			if (SoundManager.Instance != null) {
				SoundManager.Instance.setSound (slider.value);
			}
		}
	}

	public void setSliderMusic (Slider slider) {
		if (slider != null) {
			if (slider.value <= 0) {
				tg_Music.isOn = true;
			} else {
				tg_Music.SetIsOnWithoutNotify (false);
			}
			UtilsGame.setMusic ((int)slider.value);
			MusicManager.Instance.setMusic (slider.value);
		}
	}

	public void ToggleTutorails () {
		if (SoundManager.Instance != null) {
			SoundManager.Instance.PlaySound (0, 0, false);
		}
		// The assignment stores the toggle state on UserObject and passes that same value on to be
		// saved.
		UtilsGame.setTutorial (UserObject.isTutourial = toggleTutourial.isOn);
	}	
}
