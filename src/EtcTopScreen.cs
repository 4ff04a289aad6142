/*
 * Top "etc" menu screen that routes to sub-screens, web pages and other scenes. Awake finds the
 * profile, setting, serial code and invite screens by scene object name and makes this screen
 * their preScreen. It also sets up the list's scroll components, the footer and the shared web
 * view. setUp, called separately, wires the nine list buttons and anchors the scrollbar. A button
 * either sets m_NextScreen and calls moveToNext, loads a FixedData address into the web view, or
 * leaves the scene.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using calvonor;

public class EtcTopScreen : ScreenBase {
	//--------------------------
	// メンバ変数
	//--------------------------
	private EtcSettingScreen m_SettingScreen;
	private EtcProfileScreen m_ProfileScreen;
	private EtcInputSerialScreen m_InputSerialScreen;
	private EtcInviteFriendsScreen m_InviteFriendsScreen;

	private ScrollBarController m_ScrollBarController;
	private CommonWebView m_CommonWebView;

	private FooterMenu m_Footer;

	private GameObject m_SerialCodeText;
	private GameObject m_InviteCodeText;

	//--------------------------
	// メソッド
	//--------------------------

	//実行時処理
	protected override void Awake () {
		base.Awake();

		m_SEPlayer = CommonSEPlayer.findComponent();

		m_ProfileScreen = GameObject.Find("EtcProfileSD.psd").GetComponent<EtcProfileScreen>();
		m_SettingScreen = GameObject.Find("EtcSettingSD.psd").GetComponent<EtcSettingScreen>();
		m_InputSerialScreen = GameObject.Find("EtcInputSerialCodeSD.psd").GetComponent<EtcInputSerialScreen>();
		m_InviteFriendsScreen = GameObject.Find("EtcInviteFriendsSD.psd").GetComponent<EtcInviteFriendsScreen>();

		// 遷移先プレハブを設定
		m_ProfileScreen.preScreen = this;
		m_SettingScreen.preScreen = this;
		m_InputSerialScreen.preScreen = this;
		m_InviteFriendsScreen.preScreen = this;

		// The same ScrollView path is looked up three times; each component is added to that one
		// GameObject.
		this.transform.Find("EtcTop/EtcList/ScrollView").gameObject.AddComponent<ScrollViewAnchorSetter>();
		this.transform.Find("EtcTop/EtcList/ScrollView").gameObject.AddComponent<ScrollViewRepositioner>();

		// 縦スクロールバー
		m_ScrollBarController = this.transform.Find("EtcTop/EtcList/ScrollView").gameObject.AddComponent<ScrollBarController>();
		m_ScrollBarController.atach();

		// Footer
		m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();

		// Web
		m_CommonWebView = GameObject.Find("WebView/CommonWebViewSD.psd").GetComponent<CommonWebView>();
	}
	
	//表示時処理
	public void setUp(){
		// ボタンの処理を設定
		setButtonEvent();

		// 縦スクロールバー位置調整
		// (ジェムキャップの設定を含むからScreenBaseではやらずに個別でやる)
		m_ScrollBarController.setAnchor();
	}

	public override void showScreen () {
		base.showScreen();

		// フッターのメッセージ
		m_Footer.footerMessage.loadMessage("MSG_FOOTER_ETC_MENU");
	}

	public override void hideScreen() {
		base.hideScreen ();
	}

	public override void showCaption() {
		captionRoot.etcTopCaption.show( this, null );
	}

	// バックボタン用
	public override void moveToBack() {
		// Back leaves this scene for HOME and passes requestHomeTop to the fade-out loader with
		// it.
		SingletonMono<ApplicationWrapper>.instance.loadLevelWithFadeOut( GlobalDefine.Scene.HOME, requestHomeTop );
	}

	// WebAPIの実行
	private IEnumerator requestHomeTop () {
		yield return StartCoroutine( SingletonMono<WebAPI>.instance.requestHomeTop( null ) );
	}

	/// <summary>
	/// ヘルプ表示
	/// </summary>
	public void moveToHelpScreen() {
		var addressData = SingletonMono<FixedData>.instance.addressData;
		// The URL comes from the FixedData address table under the define name HELP_MENU; the page
		// is loaded before the web view is opened. Credit, contact and terms do the same with
		// CREDIT, CONTACT and TERM.
		string url = addressData.findFromDefineName("HELP_MENU").address;

		m_CommonWebView.load( url );
		m_CommonWebView.open();
	}

	/// <summary>
	/// プロフィール画面に移行
	/// </summary>
	public void moveToProfileScreen() {
		// moveToNext switches to whatever m_NextScreen holds, so the target must be set first.
		m_NextScreen = m_ProfileScreen;
		moveToNext();
	}

	/// <summary>
	/// 設定画面に移行
	/// </summary>
	public void moveToSettingScreen() {
		m_NextScreen = m_SettingScreen;
		moveToNext();
	}

	/// <summary>
	/// クレジット表示
	/// </summary>
	public void moveToCreditScreen() {
		var addressData = SingletonMono<FixedData>.instance.addressData;
		string url = addressData.findFromDefineName("CREDIT").address;

		m_CommonWebView.load( url );
		m_CommonWebView.open();
	}

	/// <summary>
	/// お問い合わせ表示
	/// </summary>
	public void moveToContactScreen() {
		var addressData = SingletonMono<FixedData>.instance.addressData;
		string url = addressData.findFromDefineName("CONTACT").address;

		m_CommonWebView.load( url );
		m_CommonWebView.open();
	}

	/// <summary>
	/// 利用規約表示
	/// </summary>
	public void moveToUsePolicy(){
		var addressData = SingletonMono<FixedData>.instance.addressData;
		string url = addressData.findFromDefineName("TERM").address;
		
		m_CommonWebView.load( url );
		m_CommonWebView.open();
	}

	/// <summary>
	/// 製品版シリアルコード入力
	/// </summary>
	public void moveToInputSerialScreen() {
		m_NextScreen = m_InputSerialScreen;
		moveToNext();
	}

	/// <summary>
	/// フレンド招待
	/// </summary>
	public void moveToInviteFriendsScreen() {
		m_NextScreen = m_InviteFriendsScreen;
		moveToNext();
	}

	/// <summary>
	/// タイトルに戻る
	/// </summary>
	public void moveToTitleScene() {
		// Unlike moveToBack, this passes no callback, only the TITLE scene with 31 and false.
		SingletonMono<ApplicationWrapper>.instance.loadLevelWithFadeOut( GlobalDefine.Scene.TITLE, 31, false );
	}

	/// <summary>
	/// ボタンイベントの設定
	/// </summary>
	private void setButtonEvent(){

		// All nine buttons must exist under Items/Item; if a child is missing, GetComponent fails
		// with a null reference.
		var itemList = transform.Find("EtcTop/EtcList/ScrollView/Items/Item");

		var helpButton		 = itemList.Find("Help"		 ).GetComponent<UIButton>();
		var userInfoButton	 = itemList.Find("Profile"	 ).GetComponent<UIButton>();
		var settingButton	 = itemList.Find("Setting"	 ).GetComponent<UIButton>();
		var creditButton	 = itemList.Find("Credit"	 ).GetComponent<UIButton>();
		var backTitleButton	 = itemList.Find("BackTitle" ).GetComponent<UIButton>();
		var contackButton	 = itemList.Find("Contact"	 ).GetComponent<UIButton>();
		var serialCodeButton = itemList.Find("SerialCode").GetComponent<UIButton>();
		var usePolicyButton	 = itemList.Find("UsePolicy" ).GetComponent<UIButton>();
		var inviteCodeButton = itemList.Find("InviteCode").GetComponent<UIButton>();

		// ヘルプ表示
		EventDelegate.Set(helpButton.onClick, () => {
			moveToHelpScreen();
			m_SEPlayer.playTap();
		} );

		// プロフィール表示
		EventDelegate.Set(userInfoButton.onClick, () => {
			moveToProfileScreen();
			m_SEPlayer.playTap();
		} );

		// 設定の表示
		EventDelegate.Set(settingButton.onClick, () => {
			moveToSettingScreen();
			m_SEPlayer.playTap();
		} );

		// Credit
		EventDelegate.Set(creditButton.onClick, () => {
			moveToCreditScreen();
			m_SEPlayer.playTap();
		} );

		// お問い合わせ
		EventDelegate.Set(contackButton.onClick, () => {
			moveToContactScreen();
			m_SEPlayer.playTap();
		} );
		
		// タイトルに戻る
		EventDelegate.Set(backTitleButton.onClick, () => {
			moveToTitleScene();
			m_SEPlayer.playTap();
		} );

		// シリアルコード入力
		EventDelegate.Set(serialCodeButton.onClick, () => {
			moveToInputSerialScreen();
			m_SEPlayer.playTap();
		} );

		// 利用規約
		EventDelegate.Set(usePolicyButton.onClick, () => {
			moveToUsePolicy();
			m_SEPlayer.playTap();
		} );

		// 招待コード
		EventDelegate.Set(inviteCodeButton.onClick, () => {
			moveToInviteFriendsScreen();
			m_SEPlayer.playTap();
		} );
		
		// スクロールバーが内容に干渉して掴めない不具合
		helpButton.gameObject.AddComponent<UIDragScrollView>();
		userInfoButton.gameObject.AddComponent<UIDragScrollView>();
		settingButton.gameObject.AddComponent<UIDragScrollView>();
		creditButton.gameObject.AddComponent<UIDragScrollView>();
		backTitleButton.gameObject.AddComponent<UIDragScrollView>();
		contackButton.gameObject.AddComponent<UIDragScrollView>();
		serialCodeButton.gameObject.AddComponent<UIDragScrollView>();
		usePolicyButton.gameObject.AddComponent<UIDragScrollView>();
		inviteCodeButton.gameObject.AddComponent<UIDragScrollView>();

		// 製品版シリーコード入力とフレンド招待のON/OFF
		bool enableSerialCode = SingletonMono<ServerData>.instance.configData.isEnableSerial;

		// GameObject.Find does not see inactive objects, so the labels are looked up while
		// still active and kept for later calls.
		if( m_SerialCodeText == null ) m_SerialCodeText = GameObject.Find("SerialCodeText");
		if( m_InviteCodeText == null ) m_InviteCodeText = GameObject.Find("InviteCodeButtonText");

		// The serial code button and its label are shown or hidden together by isEnableSerial, and
		// the invite button and its label by isEnableInvite, on every setUp call.
		serialCodeButton.gameObject.SetActive( enableSerialCode );
		m_SerialCodeText.SetActive( enableSerialCode );
		bool enableInviteCode = SingletonMono<ServerData>.instance.configData.isEnableInvite;

		inviteCodeButton.gameObject.SetActive( enableInviteCode );
		m_InviteCodeText.SetActive( enableInviteCode );
	}
}
