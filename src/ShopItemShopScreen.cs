/*
 * Item shop screen. initialize builds the item list. The caption gets a back action only when the
 * ScreenManager history has entries. hideScreen closes every shop confirm dialog and refreshes the
 * header's manure, water and coin values before the base hides the screen.
 */
using UnityEngine;

/// <summary>
/// ショップ画面(アイテムショップ)
/// </summary>
public class ShopItemShopScreen : ScreenBase
{
	private ShopItemListController m_ListController;
	private FooterMenu m_Footer;
	private	HeaderUserStatusSetter	m_Header;

	// ================================ //
	/// <summary>
	/// Items the shop list controller.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// ステージの肥料と水のアイテム一覧
		GameObject scrollView = transform.Find( "ItemShop/ItemShopList/ScrollView" ).gameObject;
		m_ListController = scrollView.AddComponent<ShopItemListController>();
		m_Header = GameObject.Find ("PlayerProfile").GetComponent<HeaderUserStatusSetter>();
		m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
	}

	// Use this for initialization
	void Start () {
		// The caption is shown once at start, apart from any showScreen call.
		showCaption ();
	}
	
	// ================================ //
	public override void showScreen ()
	{
		base.showScreen ();
		m_Footer.footerMessage.loadMessage ( "MSG_FOOTER_SHOP_ITEM_SHOP" );
	}
	/// <summary>
	/// 初期化処理
	/// </summary>
	public void initialize()
	{
		m_ListController.createList ();

	}
	/// <summary>
	/// キャプションの表示。
	/// </summary>
    public override void showCaption()
    {
    
        ScreenManager manager = calvonor.SingletonMono<ScreenManager>.instance;
        // With a history count above 0 the caption gets the manager's back action; at 0 it gets
        // none.
        if ( 0 < manager.history.Count )
        {
            captionRoot.itemShopCaption.show (this, manager.moveToBack );
        }
        else
        {
            captionRoot.itemShopCaption.show (this, null ); 
        }

    }
    
	public override void hideScreen ()
	{
		// The dialog controller is found again on each hide as a sibling under the same parent.
		GameObject obj = transform.parent.Find ( "ShopConfirmDialogSD.psd" ).gameObject;
		ShopConfirmDialogController controller = obj.GetComponent<ShopConfirmDialogController>();
		controller.hideAllDialog();
		
		m_Header.updateManureAndWater ();
		m_Header.updateCoin ();
		base.hideScreen();
	}
}
