/*
 * Calls /user/item/stamina with a GET and no body. callbackSuccess, set up in Awake, checks the
 * result code, notifies onPostSuccess and resyncs TimeManager from server_at. It then applies both
 * the returned user row and the single returned item row to ServerData.
 */
using System;
using System.Collections;
using UnityEngine;

//! スタミナ回復
public class UserItemStaminaAPI : BaseAPI {
	private static readonly string END_POINT =
		"/user/item/stamina";
	
	//============================================================
	public class Response : ResponseBase
	{
		public DbUserData user;
		/// <summary>
		/// A single row rather than an array, so userItemData.applyDbData below receives one item
		/// record.
		/// </summary>
		public DbItemData	item;
	}
	
	//============================================================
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
		yield return StartCoroutine(requestGET(makeURL(END_POINT), requestHeader));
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
			onPostSuccess(data);
		}
		{
			var tm = calvonor.SingletonMono<TimeManager>.instance;
			tm.now = DateTime.Parse(data.server_at);
			
			var localData = calvonor.SingletonMono<ServerData>.instance;
			localData.userData.applyDbData(data.user);
			// Both holders are updated in place, so ServerData must already hold userData and
			// userItemData, as UserGetAPI.restoreData sets them.
			localData.userItemData.applyDbData(data.item);
		}
		
		Debug.Log( this+" ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
