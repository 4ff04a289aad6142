/*
 * Builds two gift popups from the child objects "GiftDialog1" and "GiftDialog2": one shows a
 * single item and the other shows several. Awake attaches the dialog components and Start
 * initializes and hides them, so the show methods expect Awake to have run first. Each show method
 * takes its title text from fixed text data by define name, picks a dialog and fills it. It then
 * wires the caller's close action either through the dialog's hideCallBack or as a one-shot OK
 * button handler. Both dialogs are shared by every call, so each new show overwrites the previous
 * title and any hideCallBack it sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using calvonor;

/// <summary>
/// 共通ギフト画面クラス
/// 必要なとこにアタッチして使ってください。
/// </summary>
public class CommonGiftDialog : MonoBehaviour
{
	// ギフト画面（1アイテム受け取り）
	private GiftOneDialog	m_GiftOneDialog;
	public GiftOneDialog giftOneDialog { get { return m_GiftOneDialog; } }
	
	// ギフト画面（２アイテム受け取り）
	private GiftTwoDialog	m_GiftTwoDialog;
	public GiftTwoDialog giftTwoDialog { get { return m_GiftTwoDialog; } }
	
	private void Awake()
	{
		// The components are added rather than fetched, so these children are expected not to
		// carry them already; if a child is missing, the call to .gameObject throws.
		m_GiftOneDialog = transform.FindChild("GiftDialog1").gameObject.AddComponent<GiftOneDialog>();
		m_GiftTwoDialog = transform.FindChild("GiftDialog2").gameObject.AddComponent<GiftTwoDialog>();
	}
	
	// Use this for initialization
	private void Start ()
	{
		// 初期化
		m_GiftOneDialog.initialize();
		m_GiftTwoDialog.initialize();
		
		// 隠す
		m_GiftOneDialog.hide();
		m_GiftTwoDialog.hide();
	}	
	/// <summary>
	/// home.swfで開かれている場合の受け渡し
	/// </summary>
	/// <param name="i_ListObj">I list object.</param>
	/// <param name="messageDefine">Message define.</param>
	public void showDialogForHomeGift( HomeGiftListObj i_ListObj, string messageDefine ) 
	{
		// This overload sets no hideCallBack, so a callback left by an earlier show call on the
		// single-item dialog stays in place.
		string message = SingletonMono<FixedData>.instance.textData.findFromDefineName( messageDefine ).message;
		giftOneDialog.title.text   = message;
		
		giftOneDialog.show( i_ListObj );
	}	
	/// <summary>
	/// アイテムIdから共通ギフト画面を開く
	/// </summary>
	/// <param name="categoryId"></param>
	/// <param name="itemId"></param>
	public void showDialogFromId(int categoryId, int itemId, string messageDefine, Action callBack)
	{
		string message = SingletonMono<FixedData>.instance.textData.findFromDefineName( messageDefine ).message;
		giftOneDialog.title.text = message;
		// The wrapper clears hideCallBack after running, so the caller's callback fires once per
		// show; a null callBack is allowed and just closes.
		giftOneDialog.hideCallBack = delegate() {
			if( callBack != null ) callBack.Invoke();
			giftOneDialog.hideCallBack = null;
		};
		giftOneDialog.show(categoryId, itemId);
		
		// OKボタンにSEを登録
		EventDelegate.Add(giftOneDialog.okButton.onClick, delegate() {
			CommonSEPlayer.findComponent().playYes();
		});
	}
	
	//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////　
	/// <summary>
	/// アイテムIdから共通ギフト画面を開く。　個数を別途指定したいときはこちら
	/// </summary>
	/// <param name="categoryId"></param>
	/// <param name="itemId"></param>
	/// <param name="itemNum"></param>	
	public void showDialogFromId(int categoryId, int itemId, int itemNum, string messageDefine, Action callBack)
	{
		string message = SingletonMono<FixedData>.instance.textData.findFromDefineName(messageDefine).message;
		
		giftOneDialog.title.text = message;
		giftOneDialog.hideCallBack = delegate() {
			if( callBack != null ) callBack.Invoke();
			giftOneDialog.hideCallBack = null;
		};
		// Unlike the four-argument overload, this one registers no OK sound handler; itemNum is
		// passed straight through as the shown count.
		giftOneDialog.show(categoryId, itemId, itemNum);
	}

	/// <summary>
	/// 報酬情報から報酬ギフト画面を開く
	/// </summary>
	/// <param name="rewardId"></param>
	public void showReward( int rewardId, string messageDefine, Action closeCallback = null ) {
		// The reward row holds three parallel arrays, categoryId, itemId and itemNum, indexed by
		// reward slot.
		FixedMissionRewardData.Param rewardData = SingletonMono<FixedData>.instance.missionRewardData.findFromRewardId( rewardId );

		string message = SingletonMono<FixedData>.instance.textData.findFromDefineName(messageDefine).message;
		
		// アイテムが設定されている場所のみのインデックスリスト
		List<int> setItemIndexList = new List<int>();
		
		// A slot counts only when its category, item and count are all non-zero. For example,
		// categoryId {1,0,3}, itemId {5,7,9} and itemNum {1,2,0} keep only slot 0, so the
		// single-item dialog is used. The loop bound comes from categoryId, so the other two
		// arrays must be at least that long.
		for(int i = 0; i < rewardData.categoryId.Length; ++i) {
			if( rewardData.categoryId[i] == 0 ) continue;
			if( rewardData.itemId[i] == 0 ) continue;
			if( rewardData.itemNum[i] == 0 ) continue;
			setItemIndexList.Add(i);
		}
		
		// アイテム無し
		if( setItemIndexList.Count == 0 ) return;
		// 報酬が１つ
		if( setItemIndexList.Count == 1 ) {
			int rewardIndex = setItemIndexList[0];
			giftOneDialog.title.text = message;
			
			// ギフト画面を設定
			giftOneDialog.show(
				rewardData.categoryId[rewardIndex],
				rewardData.itemId[rewardIndex],
				rewardData.itemNum[rewardIndex]
			);
			
			giftOneDialog.hideCallBack = delegate() {
				if( closeCallback != null ) closeCallback.Invoke();
				giftOneDialog.hideCallBack = null;
			};
			return;
		}
		
		// 報酬が複数（多分３つ）なので、報酬２つ画面を表示
		if( setItemIndexList.Count > 1 ) {
			// The two-item dialog receives the full parallel arrays, including slots skipped
			// above; setItemIndexList only decides which dialog is used.
			giftTwoDialog.title.text = message;
			giftTwoDialog.hideCallBack = delegate() {
				if( closeCallback != null ) closeCallback.Invoke();
				giftTwoDialog.hideCallBack = null;
			};
			// ギフト画面を設定
			giftTwoDialog.show(
				rewardData.categoryId,
				rewardData.itemId,
				rewardData.itemNum
			);
			
			return;
		}
	}

	/// <summary>
	/// アイテム一覧を共通ギフト画面を開く
	/// </summary>
	/// <param name="bonus"></param>
	public void showBonus( HttpItemData[] bonus, string messageDefine, Action callBack = null )
	{
		string message = SingletonMono<FixedData>.instance.textData.findFromDefineName(messageDefine).message;
		
		// The HttpItemData fields are copied into three parallel arrays, the same shape that
		// giftTwoDialog.show takes.
		int[] categoryIds = new int[bonus.Length];
		int[] itemIds = new int[bonus.Length];
		int[] itemNums = new int[bonus.Length];
		for (int i = 0; i < bonus.Length; i++) {
			var item = bonus[i];
			
			categoryIds[i] = item.category_id;
			itemIds[i] = item.item_entity_id;
			itemNums[i] = item.count;
		}
		
		// アイテムの数に応じてダイアログを表示
		if(categoryIds.Length == 1) {
			giftOneDialog.title.text = message;
			giftOneDialog.show(categoryIds[0], itemIds[0], itemNums[0]);
			
			if( callBack != null ) {
				// The handler is one-shot, so it is removed from the OK button after it runs.
				EventDelegate.Add(giftOneDialog.okButton.onClick, delegate() {
					callBack.Invoke();				
				}, true);
			}
		}
		else if ( categoryIds.Length > 1 ) {
			giftTwoDialog.title.text = message;
			giftTwoDialog.show(categoryIds, itemIds, itemNums);
			
			if( callBack != null ) {
				// Here the callback is tied to the OK button as a one-shot handler; this method
				// sets no hideCallBack on either dialog.
				EventDelegate.Add(giftTwoDialog.okButton.onClick, delegate() {
					callBack.Invoke();				
				}, true);
			}
		}
	}
	
	/// <summary>
	/// キープゲットのギフト画面
	/// </summary>
	/// <param name="incentive"></param>
	public void showIncentive( HttpItemData incentive, string messageDefine, Action callBack = null )
	{
		string message = SingletonMono<FixedData>.instance.textData.findFromDefineName(messageDefine).message;
		
		giftOneDialog.title.text = message;
		// The single-item dialog is used whatever the item, with the count taken from the response
		// data.
		giftOneDialog.show( incentive.category_id, incentive.item_entity_id, incentive.count );
		if( callBack != null ) {
			// OKボタンにコールバック登録
			EventDelegate.Add(giftOneDialog.okButton.onClick, delegate() { callBack.Invoke(); }, true);
		}
	}
	
	/// <summary>
	/// ダイアログを隠す
	/// </summary>
	public void hide()
	{
		// Both dialogs are hidden whichever one is showing.
		m_GiftOneDialog.hide();
		m_GiftTwoDialog.hide();
	}
}
