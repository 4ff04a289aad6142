/*
 * Posts the farm_b tutorial step to the server. Once callbackSuccess, set up in Awake, accepts the
 * result code, it passes the reply to onPostSuccess and merges the returned user row into
 * ServerData; it does not read the server time from this reply.
 */
using System;
using System.Collections;
using UnityEngine;

public class TutorialProgressFarmBAPI : BaseAPI {
	private static readonly string END_POINT =
		"/tutorial/progress/farm_b";
	
	//============================================================
	public class Request
	{
		/// <summary>
		/// Packed unchanged as the whole POST body; zero unless a caller sets it.
		/// </summary>
		public int dummy;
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
		// Updates the existing userData object in place through applyDbData instead of building a
		// new UserData, so ServerData must already hold one.
		var localData = calvonor.SingletonMono<ServerData>.instance;
		localData.userData.applyDbData(data.user);
		Debug.Log( this+" ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
