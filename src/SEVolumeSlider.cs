/*
 * Sound volume sliders: SoundVolumeSlider's Awake adds a UISlider that uses SliderScale as both
 * foreground and background and SliderSwitch as the thumb, and registers changeValue.
 * SEVolumeSlider's Start loads the saved SE volume into the slider, and each change writes it back
 * and tells AudioPlayer.
 */
using UnityEngine;

using calvonor;

public class SEVolumeSlider : SoundVolumeSlider {
	//--------------------------
	// メンバ変数
	//--------------------------

	private SoundSettingsData m_Settings;
	private AudioPlayer m_AudioPlayer;

	private void Start() {
		m_Settings   = SingletonMono<SaveManager>.instance.soundSettingsData;
		m_AudioPlayer = AudioPlayer.findComponent();
		// m_Settings is set before the slider value, so any onChange this assignment fires finds
		// the settings ready.
		m_Slider.value = m_Settings.seVolume;
	}

	protected override void changeValue() {
		m_Settings.seVolume = m_Slider.value;
		m_AudioPlayer.changeSEVolume();
	}
}

public class SoundVolumeSlider : MonoBehaviour {
	//-----------
	// メンバ変数
	//-----------
	protected UISlider		 m_Slider;
	protected UISprite		 m_ForeSprite;
	protected UISprite		 m_BgSprite;
	protected Transform		 m_Thumb;
	private BoxCollider		 m_ThumbCollider;

	/// <summary>
	// 実行時処理
	/// </summary>
	protected void Awake() {
		m_Slider		= gameObject.AddComponent<UISlider>();
		m_BgSprite		= transform.FindChild("SliderScale").GetComponent<UISprite>();
		m_Thumb			= transform.FindChild("SliderSwitch");

		var thumbButton = m_Thumb.gameObject.AddComponent<UIButton>();
		thumbButton.hover			= Color.white;
		thumbButton.pressed			= Color.white;
		thumbButton.disabledColor	= Color.white;

		m_ThumbCollider = m_Thumb.gameObject.AddComponent<BoxCollider>();
		m_Slider.foregroundWidget = m_BgSprite;
		m_Slider.backgroundWidget = m_BgSprite;
		m_Slider.thumb = m_Thumb;

		// ブレがあるため調整
		m_ThumbCollider.size = new Vector3(68f, 68f);

		// Add keeps any existing listeners; the virtual changeValue dispatches to each subclass's
		// override.
		EventDelegate.Add(m_Slider.onChange, changeValue);
	}

	// 値が変更された際の処理
	protected virtual void changeValue() {return;}
}
