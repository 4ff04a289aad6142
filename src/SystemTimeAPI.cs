/*
 * Fetches the server time with a GET and sets TimeManager.instance.now from server_at. The empty
 * Response relies only on the result and server_at fields it inherits from ResponseBase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SystemTimeAPI : BaseAPI
{
	private static readonly string END_POINT = "/system/time";

	public class Response : BaseAPI.ResponseBase
	{
	}



	protected override void Awake()
	{
		base.Awake();
		this.onSuccess = callbackSuccess;
		// Sets the inherited retry flag, as the other GET requests here do.
		this.m_IsRetry = true;
	}

	protected override IEnumerator requestImpl()
	{
		yield return base.StartCoroutine(this.requestGET(BaseAPI.makeURL(END_POINT), BaseAPI.requestHeader));
	}

	IEnumerator callbackSuccess(WWW www)
	{
		var packer = new MsgPack.ObjectPacker();
		var data = packer.Unpack<Response>(www.bytes);

		//==========//
		//無効なレスポンス
		//==========//
		if (this.invalidSuccessCode(data.result)) {
			yield break;
		}

		//==========//
		//更新処理
		//==========//
		TimeManager.instance.now = DateTime.Parse(data.server_at);

		Debug.Log(this + " [" + data.result + "] : " + data.server_at);
		this.state = State.SUCCESS;
	}
}
