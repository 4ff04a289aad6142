/*
 * Drives one row of the shop list. Awake finds its labels, icon and buy button under its own
 * transform, finds the shared confirm and coin-error dialogs under the "Shop" object, and adds its
 * own ShopItem. setUp passes the shop item id to that ShopItem, then fills the labels and loads
 * the icon. A buy press opens the confirm dialog when the coins cover the price and the coin error
 * dialog otherwise, and ShopItem calls back into setLabel to refresh the held count.
 */
using UnityEngine;

public class ShopItemDialog : MonoBehaviour
{
	public GameObject m_HavingIcon;
	public GameObject m_HavingItemLine;
	public UILabel m_PriceLabel;
	public UILabel m_HavingNumLabel;	//手持ちの数
	public UILabel m_HavingItem;
	public UILabel m_NameLabel;
	public UILabel m_ExplainLabel;

	public UISprite m_ItemIcon;
	public UIButton m_BuyButton;

	ShopItem m_ShopItem;
	public BuyConfirmDialog m_BuyConfirmDialog;
	public CoinErrorDialog m_CoinErrorDialog;


	void Awake()
	{
		m_HavingIcon = transform.Find("HavingIcon").gameObject;
		m_HavingItemLine = transform.Find("HavingItemLine").gameObject;
		m_HavingItem = transform.Find("HavingItem").gameObject.GetComponent<UILabel>();
		m_PriceLabel = transform.Find("PriceNum").GetComponent<UILabel>();
		m_HavingNumLabel = transform.Find("HavingItemNum").GetComponent<UILabel>();
		m_NameLabel = transform.Find("ItemName").GetComponent<UILabel>();
		m_ExplainLabel = transform.Find("ItemExplainText").GetComponent<UILabel>();
		m_ItemIcon = transform.Find("ItemIcon").GetComponent<UISprite>();
		m_BuyConfirmDialog = GameObject.Find( "Shop" ).transform.Find( "ShopConfirmDialogSD.psd/ShopConfirmDialog/Confirm/ShopBuyConfirm" ).gameObject.GetComponent<BuyConfirmDialog>();
		m_CoinErrorDialog = GameObject.Find( "Shop" ).transform.Find( "ShopConfirmDialogSD.psd/ShopConfirmDialog/CoinError" ).GetComponent<CoinErrorDialog>();
		m_BuyButton = transform.Find("Buy").GetComponent<UIButton>();

		EventDelegate.Set(m_BuyButton.onClick, () => {
			selectShopItem();
			CommonSEPlayer.findComponent().playTap();
		});

		// Added in Awake so setUp can use it at once; ShopItem.setData calls back into setLabel on
		// this component.
		m_ShopItem = gameObject.AddComponent<ShopItem>();
	}

	public void selectShopItem()
	{
		if( m_ShopItem.checkCoin() == true )
			m_BuyConfirmDialog.show( m_ShopItem );
		else
			m_CoinErrorDialog.show( m_ShopItem );
	}

	public void setUp( int i_ShopItemId )
	{
		m_ShopItem.setData( i_ShopItemId );

		setLabel();
		imageLoad();
	}

	public void setLabel()
	{
		int price	= m_ShopItem.price;
		// Needs BuyItem, which ShopItem.setData assigns only for categories 2, 3 and 4.
		int num		= m_ShopItem.BuyItem.havingNum;

		FixedShopItemData shopItemData		= calvonor.SingletonMono<FixedData>.instance.shopItemData;
		// Looks up the same entry again by shop item id to read the name, explanation and unit.
		FixedShopItemData.Param	shopItem	= shopItemData.findFromItemId( m_ShopItem.shopItemId );

		m_NameLabel.text			= shopItem.name;
		m_ExplainLabel.text			= shopItem.explain;
		m_PriceLabel.text			= price.ToString();

		havingIconShowCheck( num, shopItem.havingUnit );
	}

	private void havingIconShowCheck( int i_HavingNum, string i_HavingUnit )
	{
		// The unit text goes in its own label, and the count goes in the held-count label.
		m_HavingItem.text = i_HavingUnit;
		showHavingIcon( i_HavingNum );
	}
	private void showHavingIcon( int i_HavingNum )
	{
		m_HavingNumLabel.text = i_HavingNum.ToString();
	}

	void imageLoad()
	{
		//アトラスを読み込んで
		string atalasName = "itemIcon";
		// The sprite key is a two-digit category followed by a four-digit image id, e.g. category
		// 3 and image 45 give "030045".
		string atlasKeyName = System.String.Format(
			"{0}{1}",
			m_ShopItem.categoryId.ToString("00"),	// l_ItemCate
			m_ShopItem.imageId.ToString("0000")		// l_ItemId
		);

		GameObject atlasObj = Resources.Load(atalasName) as GameObject;
		// If the atlas prefab does not load, the icon keeps its current atlas and sprite.
		if (atlasObj)
		{
			// DontRequireReceiver lets the call pass without error when nothing on the atlas
			// handles the message.
			atlasObj.SendMessage("fitAtlasToResolution", SendMessageOptions.DontRequireReceiver);
			m_ItemIcon.atlas = atlasObj.GetComponent<UIAtlas>();
			m_ItemIcon.spriteName = atlasKeyName;
		}
	}

}
