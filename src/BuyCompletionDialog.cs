/*
 * Shows the purchase-complete popup. show opens an OK-only dialog, builds the shop item list,
 * binds the OK button and then fills the labels. setLabel takes the before and after counts from
 * the item's held count, which already includes the purchase, and then calls updateHavingNum on
 * the item. OK closes the dialog and refreshes the header's manure, water and coin values.
 */
using UnityEngine;

/// <summary>
/// 購入完了ダイアログ
/// </summary>
public class BuyCompletionDialog : ShopDialogBase
{
	public	UILabel			m_ItemNameLabel;
	public	UILabel			m_ItemBeforeNumLabel;
	public	UILabel			m_ItemAfterNumLabel;
	public	GameObject		m_HavingParentObj;
	public	ShopItemListController m_ItemListController;
	
	private	HeaderUserStatusSetter	m_Header;

	// ================================ //
	protected override void Awake ()
	{
		base.Awake ();
		
		m_ItemNameLabel = transform.FindChild ("Item1/ItemName").GetComponent<UILabel>();
		m_ItemBeforeNumLabel = transform.FindChild ("Item2/HavingItemNumBefore").GetComponent<UILabel>();
		m_ItemAfterNumLabel = transform.FindChild ("Item2/HavingItemNumAfter").GetComponent<UILabel>();
		
		m_HavingParentObj = transform.FindChild("Item2").gameObject;
		m_Header = GameObject.Find ("PlayerProfile").GetComponent<HeaderUserStatusSetter>();
	}
	
	/// <summary>
	/// ラベルを設定。
	/// </summary>
	public void setLabel ( ShopItem i_ShopItem )
	{
		addNumLabelShowCheck ( i_ShopItem );
		m_ItemNameLabel.text = i_ShopItem.itemName;
	}
	
	/// <summary>
	/// 現在(前)と購入後(後)のアイテム数を表示する処理
	/// </summary>
	private void addNumLabelShowCheck ( ShopItem i_ShopItem )
	{
		int beforeNum = 0;
		int afterNum = 0;

		// 購入前の数 = 所持数 - 購入アイテム数　※ 所持数には購入分がすでに加算されている為
		beforeNum = i_ShopItem.BuyItem.havingNum - i_ShopItem.num;
		// 購入後の数 = 所持数
		afterNum  = i_ShopItem.BuyItem.havingNum;

		showAddNumLabel ( beforeNum, afterNum );
		
		// This runs after both counts are read, so the labels use the held count as it was before
		// this call.
		i_ShopItem.updateHavingNum ();
	}
	
	/// <summary>
	/// 現在(前)と購入後(後)のアイテム数を表示する
	/// </summary>
	void showAddNumLabel ( int i_BeforeNum, int i_AfterNum )
	{
		m_HavingParentObj.SetActive ( true );
		m_ItemBeforeNumLabel.text = i_BeforeNum.ToString ();
		m_ItemAfterNumLabel.text = i_AfterNum.ToString ();
	}
	
	/// <summary>
	/// 現在(前)と購入後(後)のアイテム数を隠す
	/// </summary>
	void hideAddNumLabel ()
	{
		m_HavingParentObj.SetActive ( false );
	}
	
	public override void show ( ShopItem i_ShopItem )
	{
		showDialogOk ();
		
		// リストを開く前に生成しておく
		if ( null == m_ItemListController )
		{
			// Looked up only when the field was not already assigned, then reused on later shows.
			m_ItemListController = GameObject.Find ( "ItemShopList/ScrollView" ).GetComponent<ShopItemListController> ();
		}
		m_ItemListController.createList ();
		
		// Set replaces the previous handler, so showing the dialog again does not stack OK
		// actions.
		EventDelegate.Set( m_OkButton.onClick, () => {
			hideDialog ();
			m_Header.updateManureAndWater ();
			m_Header.updateCoin ();
			CommonSEPlayer.findComponent ().playYes ();
        } );
	
		// The labels are filled last, after the dialog and list are set up.
		setLabel ( i_ShopItem );
	}
}
