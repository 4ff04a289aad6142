/*
 * Requests a transfer password with a GET on the same /transfer path that TransferAPI POSTs to. An
 * under-age result shows a dialog and ends as SUCCESS without calling onPostSuccess. Otherwise,
 * password and valid_at reach callers only through onPostSuccess, since nothing here stores them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TransferPasswordIssueAPI : BaseAPI
{
	private static readonly string END_POINT = "/transfer";

	public class Response : BaseAPI.ResponseBase
	{
		public string password;
		public string valid_at;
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
		this.m_IsRetry = true;
	}

	protected override IEnumerator requestImpl()
	{
		// No trailing slash here, while TransferAPI posts to /transfer/ with one.
		yield return base.StartCoroutine(this.requestGET(BaseAPI.makeURL(END_POINT), BaseAPI.requestHeader));
	}

	IEnumerator callbackSuccess(WWW www)
	{
		var packer = new MsgPack.ObjectPacker();
		var data = packer.Unpack<Response>(www.bytes);

		//==========//
		//年齢足りてない
		//==========//
		if (data.result == WebAPIErrorCode.MINIMUM_TRANSFER_AGE) {
			this.showDialog("MSG_MINIMUM_TRANSFER_AGE");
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
			this.onPostSuccess(data);
		}

		//==========//
		//更新処理
		//==========//
		TimeManager.instance.now = DateTime.Parse(data.server_at);

		Debug.Log(this + " [" + data.result + "] : " + data.server_at);
		this.state = State.SUCCESS;
	}

	void showDialog(string define)
	{
		var sd = Dialog.instance.smallConfirm;
		sd.SetTextFromDefine(define);
		// OK only hides the dialog; Set drops any handler an earlier dialog left on the shared
		// button.
		EventDelegate.Set(sd.buttonOk.onClick, sd.HideDialog);
		sd.ShowDialogOk();
	}
}
