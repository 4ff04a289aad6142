/*
 * Settings screen: Awake adds the anchor, repositioner and scrollbar components to the settings
 * ScrollView, and setUp, called separately and only after Awake, resets the scroll and attaches
 * the volume sliders and the resolution and push notification components. moveToBack writes
 * SaveManager to storage before the base class navigates back, so slider and resolution values
 * held in memory are saved.
 */
using UnityEngine;

using calvonor;

public class EtcSettingScreen : ScreenBase {
	//--------------------------
	// メンバ変数
	//--------------------------

	private FooterMenu m_Footer;

	private GraphicSetting m_GraphicSetting;
	private NotificationSetting m_NotificationSetting;

	private ScrollBarController m_ScrollBarController;

	//--------------------------
	// メソッド
	//--------------------------

	//実行時処理
	protected override void Awake () {
		base.Awake();

		// Footer
		m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();

		var settingMenuScrollView = transform.FindChild("Setting/SettingMenu/ScrollView");

		settingMenuScrollView.gameObject.AddComponent<ScrollViewAnchorSetter>();
		settingMenuScrollView.gameObject.AddComponent<ScrollViewRepositioner>();
		m_ScrollBarController = settingMenuScrollView.gameObject.AddComponent<ScrollBarController>();
		m_ScrollBarController.atach();
	}

	public void setUp()
	{
		var scrollView = transform.FindChild("Setting/SettingMenu/ScrollView");
		var scrollItem = scrollView.FindChild("Items/Item");

		// スクロールバーの位置修正
		// (ジェムキャップの設定を含むからScreenBaseではやらずに個別でやる)
		m_ScrollBarController.setAnchor();

		// Resets the scroll to its start position before the setting rows get their components.
		m_ScrollBarController.myScrollView.ResetPosition();

		// 音量設定のコンポーネント
		var soundSetting = scrollItem.FindChild("DivSoundSetting");
		soundSetting.FindChild("SliderSoundBgm").gameObject.AddComponent<BGMVolumeSlider>();
		soundSetting.FindChild("SliderSoundSe").gameObject.AddComponent<SEVolumeSlider>();
		soundSetting.FindChild("SliderSoundVoice").gameObject.AddComponent<VoiceVolumeSlider>();

		// 解像度設定のコンポーネント
		var graphicSetting = scrollItem.FindChild("DivDefinitionSetting");
		m_GraphicSetting = graphicSetting.gameObject.AddComponent<GraphicSetting>();
		// AddComponent on an active object runs Awake at once, so the button and toggle fields are
		// already set when setup is called on the next line.
		m_GraphicSetting.setup();

		// プッシュ通知設定コンポーネント
		var notificationSetting = scrollItem.FindChild("DivPushSetting");
		m_NotificationSetting = notificationSetting.gameObject.AddComponent<NotificationSetting>();
		m_NotificationSetting.setup();	
	}

	//表示時処理
	public override void showScreen () {
		base.showScreen();

		// フッターのメッセージ
		m_Footer.footerMessage.loadMessage("MSG_FOOTER_ETC_SETTING");
	}

	public override void showCaption(){
		captionRoot.etcSettingCaption.show( this, null );
	}

	public override void moveToBack () {
		// セーブには一応かける
		SingletonMono<SaveManager>.instance.save();
		base.moveToBack ();
	}
}
