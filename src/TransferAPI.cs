/*
 * Takes over an existing account by POSTing the simple id and password to the transfer path. Five
 * transfer-specific result codes are mapped to message dialogs. On success the handler overwrites
 * the local user identity with the returned ids and keys. Each dialog case ends the request as
 * SUCCESS, so callers cannot tell them from a finished transfer by state alone; only a transfer
 * that reaches the end of the handler calls onPostSuccess.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TransferAPI : BaseAPI
{
	private static readonly string END_POINT = "/transfer";

	private Request m_RequestData;

	public Request requestData { get { return this.m_RequestData; } set { this.m_RequestData = value; } }

	public class Request
	{
		public string simple_id;
		public string password;
	}

	public class Response : BaseAPI.ResponseBase
	{
		public string user_id;
		public string access_key;
		public string user_name;
		public string simple_id;
		public string lobi_ex_id;
		public string lobi_iv;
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

		yield return base.StartCoroutine(this.requestPOST(BaseAPI.makeURL(END_POINT + "/"), postData, BaseAPI.requestHeader));
	}

	IEnumerator callbackSuccess(WWW www)
	{
		var packer = new MsgPack.ObjectPacker();
		var data = packer.Unpack<Response>(www.bytes);

		//==========//
		//簡易IDが合わない
		//==========//
		if (data.result == WebAPIErrorCode.INVALID_SIMPLE_ID) {
			this.showDialog("MSG_TRANSFER_SIMPLE_ID");
			this.state = State.SUCCESS;
			yield break;
		}

		//==========//
		//パスワードが間違ってる
		//==========//
		if (data.result == WebAPIErrorCode.INVALID_TRANSFER_PASSWORD) {
			this.showDialog("MSG_TRANSFER_INVALID_PASSWORD");
			this.state = State.SUCCESS;
			yield break;
		}

		//==========//
		//年齢足りてない
		//==========//
		if (data.result == WebAPIErrorCode.MINIMUM_TRANSFER_AGE) {
			this.showDialog("MSG_MINIMUM_TRANSFER_AGE");
			this.state = State.SUCCESS;
			yield break;
		}

		//==========//
		//簡易IDが見つからない（未登録）
		//==========//
		if (data.result == WebAPIErrorCode.TRANSFER_NOT_FOUND) {
			this.showDialog("MSG_TRANSFER_NOT_FOUND");
			this.state = State.SUCCESS;
			yield break;
		}

		//==========//
		//パスワードが使用期限切れ
		//==========//
		if (data.result == WebAPIErrorCode.EXPIRED_TRANSFER_PASSWORD) {
			this.showDialog("MSG_TRANSFER_EXPIRED_PASSWORD");
			this.state = State.SUCCESS;
			yield break;
		}

		//==========//
		//無効なレスポンス
		//==========//
		if (this.invalidSuccessCode(data.result)) {
			// The known transfer errors are checked before invalidSuccessCode so each gets its own
			// dialog rather than whatever the base does with a failing code.
			yield break;
		}

		//==========//
		//更新処理
		//==========//
		TimeManager.instance.now = DateTime.Parse(data.server_at);

		var saveData = SaveManager.instance;

		saveData.localUserData.userId = data.user_id;
		saveData.localUserData.accessKey = data.access_key;
		saveData.localUserData.userName = data.user_name;
		saveData.localUserData.simpleId = data.simple_id;
		// The policy agreement flag is forced to true for the transferred account.
		saveData.localUserData.isUsePolicyAgree = true;
		saveData.localUserData.lobiIv = data.lobi_iv;
		saveData.localUserData.lobiExId = data.lobi_ex_id;

		// Both save calls run before state is set, so the new credentials are persisted before
		// success is signalled.
		saveData.save();
		saveData.saveUserData();

		Debug.Log(this + " [" + data.result + "] : " + data.server_at);
		this.state = State.SUCCESS;
		// Unlike most requests here, state is set and the success dialog shown before
		// onPostSuccess runs, so the callback sees the saved new identity.
		showDialog("MSG_TRANSFER_SUCCESS");

		//成功コールバック実行
		if( onPostSuccess != null )
		{
			onPostSuccess(data);
		}
	}

	void showDialog(string define)
	{
		var sd = Dialog.instance.smallConfirm;
		sd.SetTextFromDefine(define);
		// This dialog only hides on OK; Set replaces any earlier handler on the shared button.
		EventDelegate.Set(sd.buttonOk.onClick, sd.HideDialog);
		sd.ShowDialogOk();
	}
}
