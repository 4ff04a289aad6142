/*
 * Posts the farm_a tutorial step to the server. Once callbackSuccess, set up in Awake, accepts the
 * result code, it merges the returned user row into the shared ServerData; unlike the end step, it
 * leaves TimeManager untouched.
 */
using System;
using System.Collections;
using UnityEngine;

public class TutorialProgressFarmAAPI : BaseAPI {
	private static readonly string END_POINT =
		"/tutorial/progress/farm_a";
	
	//============================================================
	public class Request
	{
		/// <summary>
		/// The body's only field; it is packed unchanged and stays zero unless a caller sets it.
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
		
		// On a rejected code the coroutine ends here, so neither onPostSuccess nor ServerData sees
		// the reply, and state is not set to SUCCESS.
		if(invalidSuccessCode(data.result)){
			yield break;
		}
		
		if(onPostSuccess != null){
			onPostSuccess(data);
		}
		calvonor.SingletonMono<ServerData>.instance.userData.applyDbData(data.user);
		Debug.Log( this+" ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
