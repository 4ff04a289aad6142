/*
 * Shows how many coins the player lacks for an item and offers a way to the coin shop. Awake finds
 * the labels and buttons, finds both shop screens next to the shop confirm dialog, and binds the
 * buttons once. show and hide switch the grandparent panel, the blocking collider area and the
 * dialog on or off together. Buy Coins hides the dialog, moves from the item shop to the coin shop
 * and sends an analytics event.
 */
using UnityEngine;

/// <summary>
/// コイン不足ダイアログ
/// </summary>
public class CoinErrorDialog : MonoBehaviour
{
	private UILabel m_ShortageCoinNum; 
	private UIButton m_YesButton;
	private UIButton m_NoButton;

	private ShopItemShopScreen m_ShopScreen;
	private ShopCoinShopScreen m_CoinScreen;
	private GameObject m_MyPanelObj;
	private	GameObject	m_ColliderObj;

	private void Awake()
	{
		m_ShortageCoinNum = transform.FindChild ("Item1/CoinNum").GetComponent<UILabel> ();
		m_YesButton = transform.FindChild ("BuyCoins").GetComponent<UIButton>();
		m_NoButton = transform.FindChild ("Cansel").GetComponent<UIButton>();
		
		Transform parent = GameObject.Find ("ShopConfirmDialogSD.psd").transform.parent;
		m_CoinScreen = parent.Find("ShopCoinShopListSD.psd").GetComponent<ShopCoinShopScreen>();
		m_ShopScreen = parent.Find("ShopItemShopListSD.psd").GetComponent <ShopItemShopScreen> ();
		// The panel that is switched together with this dialog is two levels up the hierarchy.
		m_MyPanelObj = transform.parent.parent.gameObject;
		m_ColliderObj = transform.FindChild ("UnselectableArea").gameObject;
		
		EventDelegate.Set( m_YesButton.onClick, () =>
		{
			moveCoinScreen();
			CommonSEPlayer.findComponent ().playTap ();
			PartytrackUtil.sendEvent ( PartytrackUtil.eEvent.GEM_FROM_ITEM_LACK );
		} );
		EventDelegate.Set( m_NoButton.onClick, () =>
		{
			hide ();
			CommonSEPlayer.findComponent ().playCancel ();
		} );
	}
	
	private void setLabel ( ShopItem i_ShopItem )
	{
		// The absolute difference is shown, so 30 coins against a price of 100 displays 70.
		int shortageCoin = Mathf.Abs ( calvonor.SingletonMono<ServerData>.instance.userData.coin - i_ShopItem.price );
		m_ShortageCoinNum.text = shortageCoin.ToString ();
	}
	
	public void show ( ShopItem i_ShopItem )
	{
		setLabel ( i_ShopItem );
		m_MyPanelObj.SetActive ( true );
		m_ColliderObj.SetActive ( true );
		gameObject.SetActive ( true );
	}
	
	public void hide ()
	{
		m_MyPanelObj.SetActive ( false );
		m_ColliderObj.SetActive ( false );
		gameObject.SetActive ( false );
	}
	
	/// <summary>
	/// コインショップに移る
	/// </summary>
	private void moveCoinScreen ()
	{
		// Either reference may be null if the screens were gone, so both are looked up again by
		// the same path as in Awake.
		if (  null == m_CoinScreen || null == m_ShopScreen )
		{
			Transform parent = GameObject.Find("ShopConfirmDialogSD.psd").transform.parent;
			m_CoinScreen = parent.Find("ShopCoinShopListSD.psd").GetComponent<ShopCoinShopScreen>();
			m_ShopScreen = parent.Find("ShopItemShopListSD.psd").GetComponent <ShopItemShopScreen> ();
		}
		hide ();
		// The item shop is set as the previous screen, so going back from the coin shop returns to
		// it.
		m_CoinScreen.preScreen = m_ShopScreen;
		m_ShopScreen.hideScreen ();
		m_CoinScreen.showScreen ();
	}
}
