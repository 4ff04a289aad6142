/*
 * Profile screen wrapper: Awake adds the anchor and scrollbar components to the profile
 * ScrollView, attaches an EtcPlayerProfile to DivPlayerStatus and finds the shared footer.
 * showScreen sets the footer message and calls setLabel, so the labels are read again from
 * ServerData every time the screen is shown.
 */
using UnityEngine;
using calvonor;

public class EtcProfileScreen : ScreenBase {
	//--------------------------
	// 参照
	//--------------------------

	public EtcPlayerProfile playerProfile { get { return m_PlayerProfile; } }

	//--------------------------
	// メンバ変数
	//--------------------------

	private ScrollBarController m_ScrollBarController;
	private FooterMenu m_Footer;

	private EtcPlayerProfile m_PlayerProfile;

	//--------------------------
	// メソッド
	//--------------------------

	protected override void Awake() {
		base.Awake();

		// ScrollViewのアンカー設定
		this.transform.FindChild("Profile/ProfileView/ScrollView").gameObject.AddComponent<ScrollViewAnchorSetter>();

		// 縦スクロールバー
		m_ScrollBarController = this.transform.FindChild("Profile/ProfileView/ScrollView").gameObject.AddComponent<ScrollBarController>();
		// atach is called straight after AddComponent; the anchor waits until Start, when every
		// component's Awake has run.
		m_ScrollBarController.atach();

		// プレイヤー名前表示
		m_PlayerProfile = this.transform.Find("Profile/ProfileView/ScrollView/Items/Item/DivPlayerStatus").gameObject.AddComponent<EtcPlayerProfile>();

		// フッターメニュー
		m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
	}
	
	private void Start () {
		// 縦スクロールバー位置調整
		m_ScrollBarController.setAnchor();
	}

	public override void showCaption(){
		captionRoot.etcProfileCaption.show( this, null );
	}

	public override void showScreen () {
		base.showScreen();

		// フッターのメッセージ
		m_Footer.footerMessage.loadMessage("MSG_FOOTER_ETC_PROFILE");

		// プレイヤー名の表示
		m_PlayerProfile.setLabel();
	}
}
