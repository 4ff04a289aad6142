/*
 * Sends a gem purchase to the server as a POST to the buy-gem path plus the shop item id. The
 * store transaction fields go in a MessagePack body, and an extra verifier header is computed from
 * those fields. Awake installs callbackSuccess as the base success handler, so requestData and
 * shopItemEntityId must be set before the request starts. The handler branches on the result code.
 * On success it applies the returned user, reports the purchase through TapjoyController and drops
 * the transaction from the save data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopBuyGemAPI : BaseAPI
{
	private static readonly string END_POINT = "/shop/buy/gem";

	protected int m_ShopItemEntityId;

	public int shopItemEntityId { get { return this.m_ShopItemEntityId; } set { this.m_ShopItemEntityId = value; } }

	private Request m_RequestData;

	public Request requestData { get { return this.m_RequestData; } set { this.m_RequestData = value; } }



	public class Request
	{
		public string transaction_id;
		public string receipt;
		public string signature;
		public int count;
		public int bonus;
		public int price;
	}

	public class Response : BaseAPI.ResponseBase
	{
		public DbUserData user;
	}




	protected System.Action<Response> m_OnPostSuccess;
	public System.Action<Response> onPostSuccess
	{
		get { return m_OnPostSuccess; }
		set { this.m_OnPostSuccess = value; }
	}



	protected override void Awake()
	{
		base.Awake();
		this.onSuccess = callbackSuccess;
	}

	protected override IEnumerator requestImpl()
	{
		var packer = new MsgPack.ObjectPacker();
		var postData = packer.Pack(this.requestData);

		// The verifier hash list takes the six request fields in declaration order, then the shop
		// item id; changing that order changes what calcVerifier receives.
		var header = BaseAPI.requestHeader;
		{
			var hashList = new List<object>();
			hashList.Add(requestData.transaction_id);
			hashList.Add(requestData.receipt);
			hashList.Add(requestData.signature);
			hashList.Add(requestData.count);
			hashList.Add(requestData.bonus);
			hashList.Add(requestData.price);
			hashList.Add(shopItemEntityId);
			header.Add("verifier", calcVerifier(header, hashList));
		}

		yield return base.StartCoroutine(this.requestPOST(BaseAPI.makeURL(END_POINT + "/" + this.shopItemEntityId), postData, header));
	}

	IEnumerator callbackSuccess(WWW www)
	{
		var packer = new MsgPack.ObjectPacker();
		var data = packer.Unpack<Response>(www.bytes);

		//==========//
		//バリデーションエラー
		//==========//
		if (data.result == WebAPIErrorCode.INVALID_RECEIPT) {
			// A rejected receipt still ends the request as SUCCESS after the dialog, and the saved
			// transaction is kept.
			this.showDialog("MSG_INVALID_RECEIPT");
			this.state = State.SUCCESS;
			yield break;
		}

		//==========//
		//レシートID使用済み
		//==========//
		if ( data.result == WebAPIErrorCode.EXIST_TRANSACTION_ID )
		{
			// An already used transaction id is only removed from the save data; no user data is
			// applied and nothing is tracked.
			removeTransaction(requestData.transaction_id);
			Debug.Log(this + " [" + data.result + "]" + "\n");
			this.state = State.SUCCESS;
			yield break;
		}

		//==========//
		//無効なレスポンス
		//==========//
		if (this.invalidSuccessCode(data.result)) {
			yield break;
		}

		//==========//
		//成功コールバック実行
		//==========//
		if (this.onPostSuccess != null) {
			// The callback runs before ServerData is updated, so it still sees the previous user
			// data.
			this.onPostSuccess(data);
		}

		//==========//
		//更新処理
		//==========//
		var userData = ServerData.instance.userData;
		userData.applyDbData(data.user);
		// sendTapjoy must run before removeTransaction because it looks the SKU up in the same
		// transaction dictionary and returns early once the entry is gone.
		sendTapjoy(requestData.transaction_id);
		removeTransaction(requestData.transaction_id);

		Debug.Log(this + " [" + data.result + "]" + "\n");
		this.state = State.SUCCESS;
	}



	void removeTransaction(string transactionId)
	{
		var sm = SaveManager.instance;
		sm.transactionData.remove(transactionId);
		sm.save();
	}



	void sendTapjoy(string transactionId)
	{
		var data = SaveManager.instance.transactionData;
		if ( !data.dict.ContainsKey(transactionId) ) return;

		var sku = data.dict[transactionId];
		TapjoyController.instance.tracking( sku, "JPY" );
	}



	void showDialog(string i_Define)
	{
		var sd = Dialog.instance.smallConfirm;
		sd.SetTextFromDefine(i_Define);
		// EventDelegate.Set replaces any handler left on the shared dialog's OK button; the new
		// one hides the dialog and plays the confirm sound.
		EventDelegate.Set( sd.buttonOk.onClick, () => {
			sd.HideDialog();
			CommonSEPlayer.findComponent().playYes();
		} );
		sd.ShowDialogOk();
	}
}
