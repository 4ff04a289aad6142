/*
 * POSTs a stamina value to /user/stamina/. When callbackSuccess, set up in Awake, accepts the
 * result code, it passes the reply to onPostSuccess, resyncs the shared TimeManager clock from
 * server_at and merges the returned user row into ServerData.
 */
using System;
using System.Collections;
using UnityEngine;

public class UserRecoveryStaminaAPI : BaseAPI {
	private static readonly string END_POINT =
		"/user/stamina";

	//============================================================
	public class Request
	{
		/// <summary>
		/// Packed into the POST body as is; nothing here checks its range, so any int the caller
		/// sets is sent.
		/// </summary>
		public int 		stamina;				//! スタミナ
	}
	public class Response : ResponseBase
	{
		public DbUserData		user;			//! 更新後のユーザデータ
	}

	//============================================================
	private Request m_RequestData;
	public Request requestData{
		get{ return m_RequestData; }
		set{ m_RequestData = value; }
	}
	protected Action<Response> m_OnPostSuccess;
	public Action<Response> onPostSuccess{
		get{ return m_OnPostSuccess; }
		set{ m_OnPostSuccess = value; }
	}

	//============================================================
	protected override void Awake()
	{
		base.Awake();
		onSuccess = callbackSuccess;
	}
	
	//============================================================
	protected override IEnumerator requestImpl()
	{
		var packer = new MsgPack.ObjectPacker();
		byte[] postData = packer.Pack(requestData);
		
		yield return StartCoroutine(requestPOST(
			makeURL(END_POINT + "/"),
			postData,
			requestHeader));
	}
	
	//============================================================
	private IEnumerator callbackSuccess(WWW www)
	{
		var packer = new MsgPack.ObjectPacker();
		var data = packer.Unpack<Response>(www.bytes);
		
		if(invalidSuccessCode(data.result)){
			yield break;
		}

		if(onPostSuccess != null){
			// Called before the user row is applied, so the handler still sees the previous
			// ServerData.userData.
			onPostSuccess(data);
		}
		{
			var tm = calvonor.SingletonMono<TimeManager>.instance;
			tm.now = DateTime.Parse(data.server_at);
			
			var localData = calvonor.SingletonMono<ServerData>.instance;
			// Updates the existing userData in place, so ServerData must already hold one.
			localData.userData.applyDbData(data.user);
		}
		state = State.SUCCESS;
		Debug.Log( this+" ["+data.result+"]\n");
	}
}
