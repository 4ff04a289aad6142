/*
 * Binds a slider to the saved BGM volume: Start copies the stored value into the slider, and each
 * change writes it back and has the audio player apply it.
 */
using UnityEngine;

public class BGMVolumeSlider : SoundVolumeSlider {

	private SoundSettingsData	m_Settings;
	private AudioPlayer			m_AudioPlayer;

	private void Start () {
		m_Settings = calvonor.SingletonMono<SaveManager>.instance.soundSettingsData;
		m_AudioPlayer = AudioPlayer.findComponent();
		m_Slider.value = m_Settings.bgmVolume;
	}

	override protected void changeValue() {
		m_Settings.bgmVolume = m_Slider.value;
		m_AudioPlayer.changeBGMVolume();
	}
}
