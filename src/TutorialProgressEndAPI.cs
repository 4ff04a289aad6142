/*
 * Tells the server the tutorial's end step was reached. requestImpl POSTs a packed Request, and
 * callbackSuccess, set up in Awake, unpacks the reply and stops on a rejected result code.
 * Otherwise it passes the reply to onPostSuccess, resets the shared TimeManager clock from
 * server_at, merges the returned user row into ServerData and marks the call SUCCESS.
 */
using System;
using System.Collections;
using UnityEngine;

public class TutorialProgressEndAPI : BaseAPI {
	private static readonly string END_POINT =
		"/tutorial/progress/end";
	
	//============================================================
	public class Request
	{
		/// <summary>
		/// Packed into the POST body unchanged; nothing here assigns it, so it is zero unless a
		/// caller sets it.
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
			// Runs before the updates below, so a handler that reads ServerData.userData still
			// sees the values from before this reply.
			onPostSuccess(data);
		}
		{
			var tm = calvonor.SingletonMono<TimeManager>.instance;
			tm.now = DateTime.Parse(data.server_at);
			
			var userData = calvonor.SingletonMono<ServerData>.instance.userData;
			userData.applyDbData(data.user);
		}
		Debug.Log( this+" ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
