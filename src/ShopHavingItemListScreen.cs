/*
 * Lists the items the player owns. initialize rebuilds the list and resets its scroll position,
 * showScreen shows the list and sets the footer message, and Awake adds the list behaviour to the
 * scroll view at runtime.
 */
using UnityEngine;

/// <summary>
/// ショップ画面(アイテム一覧)
/// </summary>
public class ShopHavingItemListScreen : ScreenBase
{
	private FooterMenu				m_Footer;
	private HavingItemListController m_List;

	// ================================ //
	/// <summary>
	/// 所持アイテムリストのリストコンポーネント取得
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		GameObject scrollView = transform.Find( "HavingItem/HavingItemList/ScrollView" ).gameObject;
		m_List = scrollView.AddComponent<HavingItemListController>() ;
		m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();
	}
	
	/// <summary>
	/// キャプションの表示。
	/// </summary>
    public override void showCaption ()
    {
        captionRoot.itemListCaption.show (this, null );
    }

	public void initialize()
	{
		m_List.createList();
		// The position is reset after the rebuild, so it applies to the new list.
		m_List.resetPosition();
	}

	public override void showScreen () 
	{
		base.showScreen ();
		m_List.showList();
		m_Footer.footerMessage.loadMessage ( "MSG_FOOTER_SHOP_ITEM_LIST" );
	}
}
