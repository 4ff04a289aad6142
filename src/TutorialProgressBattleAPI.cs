/*
 * Records the battle step of the tutorial with a POST whose body is a Request holding only the
 * dummy field. It applies the returned user data after calling onPostSuccess. Unlike
 * TutorialProgressCreateAPI, it does not set the clock from server_at.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialProgressBattleAPI : BaseAPI
{
	private static readonly string END_POINT = "/tutorial/progress/battle";

	private Request m_RequestData;

	public Request requestData { get { return this.m_RequestData; } set { this.m_RequestData = value; } }

	public class Request
	{
		/// <summary>
		/// This is the only field in the packed body; its value is not read anywhere in this class.
		/// </summary>
		public int dummy;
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

		yield return base.StartCoroutine(this.requestPOST(BaseAPI.makeURL(END_POINT + "/"), postData, BaseAPI.requestHeader));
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
		//成功コールバック実行
		//==========//
		if (this.onPostSuccess != null) {
			// The callback sees ServerData before the returned user is applied.
			this.onPostSuccess(data);
		}

		//==========//
		//更新処理
		//==========//
		var localData = ServerData.instance;
		localData.userData.applyDbData(data.user);

		Debug.Log(this + " [" + data.result + "]" + "\n");
		this.state = State.SUCCESS;
	}
}
