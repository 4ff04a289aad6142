/*
 * Builds and refreshes the vertical shop list from the fixed shop data. Awake takes the template
 * row, sets the grid spacing from the row background height plus OFFSET_Y and attaches the scroll
 * bar helpers, and Start anchors the scroll bar. createList walks every shop entry and names each
 * row by index and shop item id, so a later call can find, update or destroy the same row. Entries
 * with item ids 400, 300 and 700 are kept only while the user's matching purchase count equals the
 * entry's needNum. resetPos then keeps the scroll position and shifts it when the row count has
 * changed.
 */
using UnityEngine;

public class ShopItemListController : VerticalListController
{
	ScrollBarController m_ScrollBarController = null;
	bool m_IsInit = false;

	int m_ListObjNum = 0; //表示しているパネルの数

	readonly int OFFSET_Y = 5;

	protected override void Awake()
	{
		m_ListObj = transform.Find("Items/Item/ItemShopListItem").gameObject;
		// Lets a drag that starts on the buy button scroll the list.
		m_ListObj.transform.Find("Buy").gameObject.AddComponent<UIDragScrollView>();

		//表示リストのパネルの大きさ
		int panelSizeY = m_ListObj.transform.Find("ShopListItemBg").GetComponent<UISprite>().height;
		// For example, a background 100 units high gives a row spacing of 105.
		this.gameObject.AddComponent<AddUIGrid>().setUpVertical( panelSizeY + OFFSET_Y );

		base.Awake();
		gameObject.AddComponent<ScrollViewAnchorSetter>();

		//スクロールバー
		m_ScrollBarController = gameObject.AddComponent<ScrollBarController>();
		m_ScrollBarController.atach();
	}

	void Start()
	{
		m_ScrollBarController.setAnchor();
	}

	/// <summary>
	/// 全アイテムの生成
	/// </summary>
	public override void createList()
	{
		FixedShopItemData shopItemData = calvonor.SingletonMono<FixedData>.instance.shopItemData;

		for( int i = 0; i < shopItemData.param.Count; i++ )
		{
			int shopItemId = shopItemData.param[i].shopItemId;

			//子削除用
			string li_Name = i.ToString("000_") + shopItemId.ToString("000000");

			//リストに追加
			FixedShopItemData.Param shopItem = shopItemData.findFromItemId( shopItemId );
			Transform alreadyChild = transform.FindChild( li_Name );

			// A true result removes the row, either by destroying the existing one or by never
			// creating it.
			if( checkShowRecoverySlot( shopItem ) == true )
			{
				if( alreadyChild )
					DestroyObject( alreadyChild.gameObject );
				continue;
			}
			else if( checkShowCardCap( shopItem ) == true )
			{
				if( alreadyChild )
					DestroyObject( alreadyChild.gameObject );
				continue;
			}
			else if( checkShowHoeCap( shopItem ) == true )
			{
				if( alreadyChild )
					DestroyObject( alreadyChild.gameObject );
				continue;
			}

			if( alreadyChild )
			{
				// An existing row is refreshed through ShopItem.setData, which updates the labels
				// but does not reload the icon.
				alreadyChild.GetComponent<ShopItem>().setData( shopItemId );
			}
			else
			{
				GameObject item = Instantiate(m_ListObj) as GameObject;
				item.transform.parent = transform;
				item.transform.localScale = Vector3.one;
				item.SetActive(true);
				// The clone is active before the dialog is added, so its Awake runs at once and
				// setUp can use its fields.
				item.AddComponent<ShopItemDialog>();
				item.name = li_Name;

				item.GetComponent<ShopItemDialog>().setUp( shopItemId );
			}
		}
		// Only the template is hidden; each clone was activated on its own.
		m_ListObj.SetActive(false);
		resetPos();
	}

	private void resetPos()
	{
		// The first call records the child count and uses the default position; later calls keep
		// the scroll bar value.
		if( m_IsInit == true )
		{
			float valueY = m_ScrollBarController.myScrollBar.value;

			float move = 0;
			if( m_ListObjNum != transform.childCount )
			{
				// For example, 10 rows before and 8 now give 2 / 8 = 0.25, so the scroll value
				// drops by 0.25; a growing list gives a negative value, which is clamped to 0.
				int id = m_ListObjNum - transform.childCount;
				move = (float)id / (float)transform.childCount;
				if( move < 0 )
					move = 0;

				m_ListObjNum = transform.childCount;
			}

			resetPosition( valueY - move );

			if( move != 0 )
				gameObject.AddComponent<ScrollViewAnchorSetter>();
		}
		else
		{
			m_ListObjNum = transform.childCount;
			resetPosition();
			m_IsInit = true;
		}
	}

	/// <summary>
	/// リカバリーの表示制御
	/// </summary>
	private bool checkShowRecoverySlot( FixedShopItemData.Param i_ShopItem )
	{
		// Only item 400 is checked; it stays listed while buyRecoverySlot equals needNum.
		if( i_ShopItem.itemId != 400 ) return false;

		UserData userData = calvonor.SingletonMono<ServerData>.instance.userData;
		if( userData.buyRecoverySlot == i_ShopItem.needNum )
			return false;

		return true;
	}
	/// <summary>
	/// 種マックスの表示制御
	/// </summary>
	private bool checkShowCardCap( FixedShopItemData.Param i_ShopItem )
	{
		// Only item 300 is checked; it stays listed while buyCardCap equals needNum.
		if( i_ShopItem.itemId != 300 ) return false;

		UserData userData = calvonor.SingletonMono<ServerData>.instance.userData;
		if( userData.buyCardCap == i_ShopItem.needNum )
			return false;

		return true;
	}
	/// <summary>
	/// 花壇マックスの表示制御
	/// </summary>
	private bool checkShowHoeCap( FixedShopItemData.Param i_ShopItem )
	{
		// Only item 700 is checked; it stays listed while buyFarmSlot equals needNum.
		if( i_ShopItem.itemId != 700 ) return false;

		UserData userData = calvonor.SingletonMono<ServerData>.instance.userData;
		if( userData.buyFarmSlot == i_ShopItem.needNum )
			return false;

		return true;
	}

}
