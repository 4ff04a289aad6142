/*
 * Asks the player to confirm a shop purchase. show opens a yes/no dialog, fills the name,
 * explanation and price, and binds both buttons to the given item. Yes closes the dialog and calls
 * buyShopItem, which stops at the item's cap check with a shared cap-over message and otherwise
 * calls buy. A false result from buy opens the coin-shortage dialog. No closes the dialog with a
 * cancel sound.
 */
using UnityEngine;

/// <summary>
/// 購入確認ダイアログ
/// </summary>
public class BuyConfirmDialog : ShopDialogBase
{
	private UILabel m_ItemName;
	private UILabel m_ExplainText;
	private UILabel m_BuyPrice;
	private	CoinErrorDialog m_CoinErrorDialog;
	private CommonConfirmDialog		m_CommonDialog;

	// ================================ //
	protected override void Awake()
	{
		base.Awake();

		m_ItemName = transform.FindChild("Item1/ItemName").GetComponent<UILabel>();
		m_ExplainText = transform.FindChild("Item2/ItemExplainText").GetComponent<UILabel>(); 
		m_BuyPrice = transform.FindChild("Item4/PriceNum").GetComponent<UILabel>();
		m_CoinErrorDialog = GameObject.Find ( "CoinError" ).GetComponent<CoinErrorDialog>();
		m_CommonDialog = GameObject.Find ( "CommonConfirmDialogSD.psd" ).GetComponent<CommonConfirmDialog>();
	}

	/// <summary>
	/// ポップアップ内のラベルを設定する
	/// </summary>
	public void setLabel ( ShopItem i_ShopItem )
	{
		m_ItemName.text = i_ShopItem.itemName;
		m_ExplainText.text = i_ShopItem.explain;
		m_BuyPrice.text = i_ShopItem.price.ToString ();
	}

	/// <summary>
	/// 購入確認ダイアログの表示処理。
	/// </summary>
	public override void show ( ShopItem i_ShopItem )
	{
		showDialogYesNo ();
		setLabel ( i_ShopItem );
		setButtonEvent ( i_ShopItem );
	}
	
    /// <summary>
    /// 選択されているアイテムを購入する
    /// </summary>
    public void buyShopItem ( ShopItem i_ShopItem )
    {
		// The cap check runs before buy, so buy is never called for an item that is at its cap.
		if ( i_ShopItem.BuyItem.capCheck )
		{
			showCapOverDialog ();
			return;
		}
        //--- コインが足りるなら購入、足りないならダイアログ表示
        if (! i_ShopItem.buy())
        {
            //コインが足りないダイアログ表示
            m_CoinErrorDialog.show(i_ShopItem);
        }
    }

	/// <summary>
	/// 上限オーバーの場合の表示処理
	/// </summary>
	public void showCapOverDialog ()
	{
		// The shared small dialog is reused here, and Set replaces whatever OK handler another
		// screen left on it.
		m_CommonDialog.smallConfirmDialog.SetTextFromDefine("MSG_SHOP_ERROR_CAP_OVER");
		m_CommonDialog.smallConfirmDialog.ShowDialogOk();
		EventDelegate.Set( m_CommonDialog.smallConfirmDialog.buttonOk.onClick, () =>
		{
			m_CommonDialog.smallConfirmDialog.HideDialog();
			CommonSEPlayer.findComponent ().playYes ();
		});
	}
	
	/// <summary>
	/// ポップアップ用のボタンにイベントを設定
	/// </summary>
	public void setButtonEvent ( ShopItem i_ShopItem )
	{
		// The handlers capture i_ShopItem and are rebound on every show, so Yes buys the item from
		// the latest show; the dialog is hidden before buying so a follow-up error dialog can
		// appear.
		EventDelegate.Set( m_YesButton.onClick, () => {
			hideDialog();
			buyShopItem ( i_ShopItem );
			CommonSEPlayer.findComponent ().playYes ();
        } );
		EventDelegate.Set( m_NoButton.onClick, () => {
			hideDialog();
			CommonSEPlayer.findComponent ().playCancel ();
        } );
	}
}
