/*
 * Voice volume slider that loads the saved voiceVolume in Start and, on each change, stores the
 * new value and calls AudioPlayer.changeVoiceVolume.
 */
using UnityEngine;

using calvonor;

public class VoiceVolumeSlider : SoundVolumeSlider {
	//--------------------------
	// メンバ変数
	//--------------------------

	private SoundSettingsData m_Settings;
	private AudioPlayer m_AudioPlayer;

	private void Start() {
		m_Settings = SingletonMono<SaveManager>.instance.soundSettingsData;
		m_AudioPlayer = AudioPlayer.findComponent();
		m_Slider.value = m_Settings.voiceVolume;
	}

	protected override void changeValue() {
		m_Settings.voiceVolume = m_Slider.value;
		m_AudioPlayer.changeVoiceVolume();
	}
}
