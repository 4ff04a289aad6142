/*
 * Sends a name to /user/profile/ in a POST body. callbackSuccess, set up in Awake, checks the
 * result code, notifies onPostSuccess and resyncs TimeManager. It then replaces
 * ServerData.userData with a new UserData built from the reply and copies the returned name into
 * the saved local user data.
 */
using System;
using System.Collections;
using UnityEngine;

//! ユーザープロフィール
public class UserProfileAPI : BaseAPI {
	private static readonly string END_POINT =
		"/user/profile";
	
	//============================================================
	public class Request
	{
		/// <summary>
		/// The only field sent; the name saved locally below is the one the server returns, not
		/// this value.
		/// </summary>
		public string name;
	}
	public class Response : ResponseBase
	{
		public DbUserData user;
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
			onPostSuccess(data);
		}
		{
			var tm = calvonor.SingletonMono<TimeManager>.instance;
			tm.now = DateTime.Parse(data.server_at);
		}
		{
			var localData = calvonor.SingletonMono<ServerData>.instance;
			// Builds a fresh UserData instead of calling applyDbData, so any code still holding
			// the previous UserData object keeps the old values.
			localData.userData = new UserData(data.user);
			
			var saveData = calvonor.SingletonMono<SaveManager>.instance;
			saveData.localUserData.userName = data.user.name;
			saveData.save();
			saveData.saveUserData();
		}
		Debug.Log( this+" ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
