/*
 * Coin shop screen. Awake adds the coin list and age-verification behaviours at runtime, finds the
 * two caution link buttons, the footer and the shared web view, and binds the buttons. showScreen
 * enables the SCTA button, sets the footer message, hides the coin list and opens the age
 * confirmation dialog. initialize builds the coin list. Each caution button looks up an address by
 * its define name in FixedData and opens it in the web view.
 */
using UnityEngine;

/// <summary>
/// ショップ画面(コインショップ)
/// </summary>
public class ShopCoinShopScreen : ScreenBase
{
	public UIButton				m_SCTAButton;

	private ShopCoinListController	m_CoinListController;
	public	UIButton				m_ActOnSettlementButton;
	public ShopAgeVerificationDialog		m_AgeConfirmDialog;
	private CommonWebView			m_CommonWebView;
	private FooterMenu				m_Footer;

	public ShopCoinListController	coinList
	{
		get
		{
			return m_CoinListController;
		}
	}

	// ================================ //
	/// <summary>
	/// 年齢確認、コインリストのリストコンポーネント、web画面の取得
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		m_CoinListController = transform.FindChild("CoinShop/CoinShopList/ScrollView").gameObject.AddComponent<ShopCoinListController>();
		m_AgeConfirmDialog = transform.FindChild ("AgeVerificationDialog").gameObject.AddComponent<ShopAgeVerificationDialog> ();
		
		m_SCTAButton = transform.FindChild("CoinShop/CoinShopList/ScrollView/Caution/SCTA").GetComponent<UIButton>();
		m_ActOnSettlementButton = transform.FindChild
			("CoinShop/CoinShopList/ScrollView/Caution/ActOnSettlement").GetComponent<UIButton>();
		
		m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
		m_CommonWebView = GameObject.Find ( "WebView/CommonWebViewSD.psd" ).GetComponent<CommonWebView> ();
		
		EventDelegate.Set (m_SCTAButton.onClick, () =>
		                   {
			showSCTA ();
			CommonSEPlayer.findComponent ().playTap ();		
		});
		EventDelegate.Set (m_ActOnSettlementButton.onClick, () =>
		{
			showActOnSettlement ();
			CommonSEPlayer.findComponent ().playTap ();
		});
	}
	
	// ================================ //
	public override void showScreen () 
	{
		base.showScreen ();
		m_SCTAButton.gameObject.SetActive (true);
		m_Footer.footerMessage.loadMessage ( "MSG_FOOTER_SHOP_GEM_SHOP" );
		// The list is hidden each time the screen is shown, before the age dialog opens.
		m_CoinListController.hideList();
		m_AgeConfirmDialog.showAgeConfirmDialog ();
	}


	/// <summary>
	/// キャプションの表示。
	/// </summary>
	public override void showCaption ()
	{
		captionRoot.coinShopCaption.show (this, null);
	}

	// ================================ //
	/// <summary>
	/// 初期化
	/// </summary>
	public void initialize()
	{
		m_CoinListController.createList();
	}
	//-------------------------------------
	/// <summary>
	/// Scta押下
	/// </summary>
	public void showSCTA()
	{
		string LAW1 = calvonor.SingletonMono<FixedData>.instance.addressData.findFromDefineName("LAW1").address;

		string url = LAW1;
		// The address is loaded before the web view is opened, and the same order is used for the
		// other button.
		m_CommonWebView.load (url);
		m_CommonWebView.open ();
	}
	
	//-------------------------------------
	/// <summary>
	/// ActOnSettlement押下
	/// </summary>
	public void showActOnSettlement()
	{
		string LAW2 = calvonor.SingletonMono<FixedData>.instance.addressData.findFromDefineName("LAW2").address;

		string url = LAW2;
		m_CommonWebView.load (url);
		m_CommonWebView.open ();
	}
}
