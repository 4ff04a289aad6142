/*
 * Holds one shop entry's fixed data, found by shop item id in setData, and attaches an item
 * component chosen by category so the sibling ShopItemDialog can show how many the user holds. buy
 * compares coins with the price, then runs the purchase request as a coroutine and, unless the web
 * layer set pushDialogDispose, shows the completion dialog found in Start. setData must run before
 * any of the data properties are read.
 */
using System.Collections;
using UnityEngine;

public class ShopItem : MonoBehaviour
{

	/// <summary>
	/// Assigned only for categories 4, 2 and 3; the null checks keep the component made by the
	/// first setData call on this object.
	/// </summary>
	ItemBase m_BuyItem = null;
	public ItemBase BuyItem { get { return m_BuyItem; } }

	public string itemName { get { return shopItemData.name; } }
	public int categoryId { get { return shopItemData.categoryId; } }
	public int itemId { get { return shopItemData.itemId; } }
	public int shopItemId { get { return shopItemData.shopItemId; } }
	public int imageId { get { return shopItemData.imageId; } }
	public int price { get { return shopItemData.price; } }
	public int num { get { return shopItemData.num; } }
	public string explain { get { return shopItemData.explain; } }

	FixedShopItemData.Param shopItemData = null;
	BuyCompletionDialog m_CompletionDialog = null;

	void Start()
	{
		m_CompletionDialog = GameObject.Find( "Shop" ).transform.Find( "ShopConfirmDialogSD.psd/ShopConfirmDialog/Confirm/ShopBuyCompletion" ).GetComponent<BuyCompletionDialog>();
	}

	public void setData( int i_ShopItemId )
	{
		// The lookup is keyed by shop item id, and every property above reads from the returned
		// entry.
		var param = calvonor.SingletonMono<FixedData>.instance.shopItemData.findFromItemId( i_ShopItemId );
		this.shopItemData = param;

		switch( shopItemData.categoryId )
		{
		case 4:
			if( this.m_BuyItem == null )
			{
				// Category 4 adds a seed component whose seed id is the entry's itemId.
				var itemShopSeed = this.gameObject.AddComponent<ItemShopSeed>();
				itemShopSeed.m_SeedId = this.shopItemData.itemId;

				this.m_BuyItem = itemShopSeed;
			}
			break;
		case 2:
		case 3:
			// The type name is built from the item id, e.g. itemId 12 gives "Item0012", and
			// AddComponent(string) adds the component of that type name.
			string itemName = this.itemId.ToString( "Item0000" );
			if( this.m_BuyItem == null )
				this.m_BuyItem =  this.gameObject.AddComponent( itemName ) as ItemBase;
			break;
		}

		// Refreshes the row labels through ShopItemDialog.setLabel.
		this.updateHavingNum();
	}

	/// <summary>
	/// 商品を購入
	/// </summary>
	public bool buy()
	{
		// A true result only means the request coroutine was started, not that the purchase
		// succeeded.
		if(this.checkCoin())
		{
			StartCoroutine( this.requestShopBuyItem() );
			return true;
		}
		else
		{
			return false;

		}
	}

	private IEnumerator requestShopBuyItem()
	{
		ShopBuyItemAPI.Request req = new ShopBuyItemAPI.Request();
		req.price			= this.price;
		req.item			= new HttpItemData( this.categoryId, this.itemId, this.num );

		yield return StartCoroutine( calvonor.SingletonMono<WebAPI>.instance.requestShopBuyItem(
			this.shopItemId,
			req,
			null ) );
			// Stops before the completion dialog when the web layer reported an error dialog.
			if( calvonor.SingletonMono<WebAPI>.instance.pushDialogDispose )
				yield break;

			m_CompletionDialog.show( this );
	}

	public bool checkCoin()
	{
		// For example, 100 coins and a price of 100 gives 0, which still counts as affordable.
		int res = calvonor.SingletonMono<ServerData>.instance.userData.coin - this.price;
		return (0 <= res) ? true : false;
	}

	public void updateHavingNum()
	{
		// Needs a ShopItemDialog on the same GameObject.
		this.gameObject.GetComponent<ShopItemDialog>().setLabel();
	}

}
