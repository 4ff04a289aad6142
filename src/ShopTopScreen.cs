/*
 * Shop menu whose three buttons lead to the item shop, the owned item list and the coin shop.
 * showScreen makes this screen the previous screen of all three before showing itself, so their
 * back actions return here. The item list opens only when some item count is above zero; otherwise
 * a message is shown. The coin shop switch waits in a coroutine for store setup and the product
 * request. The coin shop pop-up sprite is hidden when the config flag is off.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ショップ画面(トップ)
/// </summary>
public class ShopTopScreen : ScreenBase
{
    private ShopItemShopScreen m_ItemShopScreen;
    private ShopHavingItemListScreen m_ItemListScreen;
    private ShopCoinShopScreen m_CoinShopScreen;
    private	CommonConfirmDialog		m_CommonDialog;
	private	FooterMenu				m_Footer;

    // ================================ //
    /// <summary>
    /// Awake the specified screen.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_ItemShopScreen = GameObject.Find("ShopItemShopListSD.psd").GetComponent<ShopItemShopScreen>();
        m_ItemListScreen = GameObject.Find("ShopHavingItemListSD.psd").GetComponent<ShopHavingItemListScreen>();
        m_CoinShopScreen = GameObject.Find("ShopCoinShopListSD.psd").GetComponent<ShopCoinShopScreen>();
		m_CommonDialog = GameObject.Find ("CommonConfirmDialogSD.psd").GetComponent<CommonConfirmDialog>();
		m_Footer = GameObject.Find("CommonFooterMenuSD.psd").GetComponent<FooterMenu>();

        UIButton itemShopButton = transform.FindChild("ShopTop/ItemShop").GetComponent<UIButton>();
        UIButton buyItemListButton = transform.FindChild("ShopTop/ItemList").GetComponent<UIButton>();
        UIButton coinShopButton = transform.FindChild("ShopTop/CoinShop").GetComponent<UIButton>();
        
        EventDelegate.Set( itemShopButton.onClick, () => {
            moveToItemShopScreen();
			CommonSEPlayer.findComponent ().playTap ();
			PartytrackUtil.sendEvent ( PartytrackUtil.eEvent.ITEM_FROM_MENU );
		});
		EventDelegate.Set( buyItemListButton.onClick, () => {
			moveToItemListScreen();
            CommonSEPlayer.findComponent ().playTap ();
		});
		EventDelegate.Set( coinShopButton.onClick, () => {
            // The sound and event fire at once, while the screen change happens only after the
            // store coroutines finish.
            StartCoroutine(moveToCoinShopScreen());
			CommonSEPlayer.findComponent ().playTap ();
			PartytrackUtil.sendEvent ( PartytrackUtil.eEvent.GEM_FROM_MENU );
        });
		
		//設定で落とせる条件とそうでない場合でコインショップのボタンを表示するか切り替え
		if(!calvonor.SingletonMono<ServerData>.instance.configData.isEnableTapJoy)
		{
			GameObject coinShopButtonSpr = transform.FindChild("ShopTop/CoinShopPop").gameObject;
			coinShopButtonSpr.SetActive(false);
		}
    }
    
    
    /// <summary>
    /// スタート時にごあいさつする。
    /// </summary>
    private void Start()
    {
		showCaption ();
    }
    
    // ================================ //
    /// <summary>
    /// 画面を表示する。
    /// </summary>
    public override void showScreen ()
    {
        // The previous screens are set before the base shows this screen.
        m_ItemListScreen.preScreen = this;
        m_ItemShopScreen.preScreen = this;
        m_CoinShopScreen.preScreen = this;
        
		base.showScreen ();

		m_Footer.footerMessage.loadMessage ( "MSG_FOOTER_SHOP_MENU" );
    }
    
    // ================================ //
    /// <summary>
    /// メニュー画面中の挨拶
    /// </summary>
    public override void showCaption()
    {
        captionRoot.shopTopCaption.show(this, null);
    }


    // ================================ //
    /// <summary>
    /// アイテムショップの画面に移る。
    /// </summary>
    public void moveToItemShopScreen()
    {
		m_NextScreen = m_ItemShopScreen;
        moveToNext();
    }

    // ================================ //
    /// <summary>
    /// 所持アイテム一覧の画面に移る。
    /// </summary>
    public void moveToItemListScreen ()
    {
		// Counts of {1:0, 2:0} block the move and show the message, while {1:0, 2:3} allow it.
		if ( !checkItemNum() )
		{
			m_CommonDialog.smallConfirmDialog.SetTextFromDefine("MSG_SHOP_NOT_HAVING_ITEM");
			m_CommonDialog.smallConfirmDialog.ShowDialogOk();
			// Set replaces any earlier OK handler on the shared small dialog.
			EventDelegate.Set( m_CommonDialog.smallConfirmDialog.buttonOk.onClick, () =>
			{
				m_CommonDialog.smallConfirmDialog.HideDialog();
				CommonSEPlayer.findComponent ().playYes ();
			});
            return;
        }
		
		m_NextScreen = m_ItemListScreen;
		moveToNext();
    }
    
    // ================================ //
    /// <summary>
    /// コイン一覧の画面に移る。
    /// </summary>
    public IEnumerator moveToCoinShopScreen ()
    {
		// Setup finishes before products are requested, and the screen changes only after both are
		// done.
		yield return StartCoroutine ( calvonor.SingletonMono<Store>.instance.setup() );
		yield return StartCoroutine ( calvonor.SingletonMono<Store>.instance.requestProducts ());
		m_NextScreen = m_CoinShopScreen;
		moveToNext();
	}

	//所持数が1個もなかったら遷移しないための
    /// <summary>
    /// Checks the item number.
    /// </summary>
    /// <returns></returns>
    bool checkItemNum()
    {
		ItemHolder itemHolder = calvonor.SingletonMono<ServerData>.instance.userItemData;
		// Returns true at the first count above zero, and an empty list returns false.
		foreach ( System.Collections.Generic.KeyValuePair<int, int> itemKeyPair in itemHolder.itemList )
		{
			int num = itemKeyPair.Value;
			if ( num > 0 )
			{
				return true;
			}
		}

		return false;
	}
}
