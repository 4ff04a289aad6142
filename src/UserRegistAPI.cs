/*
 * Creates a user on the server: requestImpl POSTs a Request with a name and platform to /user.
 * callbackSuccess, set up in Awake, checks the result code and notifies onPostSuccess. It then
 * stores the returned user_id, lobi_ex_id and lobi_iv in SaveManager's local user data and saves
 * it before marking SUCCESS. No ServerData or TimeManager state is touched.
 */
using System;
using System.Collections;
using UnityEngine;

public class UserRegistAPI : BaseAPI {
	private static readonly string END_POINT =
		"/user";
	
	//============================================================
	public class Request
	{
		public string 		name; 					//! プレイヤー名
		/// <summary>
		/// Sent as a plain int; which value stands for which platform is not decided in this class.
		/// </summary>
		public int 			platform; 				//! プラットフォーム
	}
	public class Response : ResponseBase
	{
		public string		user_id;				//! ユーザーID
		public string		lobi_ex_id;				//! LOBIのデバイスID
		public string		lobi_iv;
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
		
		// No trailing slash, and the same path as UserGetAPI; the POST verb is what separates this
		// call from the GET that fetches user data.
		yield return StartCoroutine(requestPOST(
			makeURL(END_POINT),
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
			onPostSuccess(data);
		}
		{
			var saveData = calvonor.SingletonMono<SaveManager>.instance;
			var localData = saveData.localUserData;
			localData.userId  = data.user_id;
			localData.lobiExId = data.lobi_ex_id;
			localData.lobiIv = data.lobi_iv;
			saveData.save();
			saveData.saveUserData();
		}
		Debug.Log( this+" ["+data.result+"]"
			+"\n  "+ data.user_id
			+"\n  "+ data.lobi_ex_id
			+"\n  "+ data.lobi_iv
			+"");
		state = State.SUCCESS;
	}
}
