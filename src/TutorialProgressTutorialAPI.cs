/*
 * Posts the tutorial step of tutorial progress to the server. After callbackSuccess, set up in
 * Awake, confirms the result code, the reply goes to onPostSuccess and TimeManager.now takes the
 * server's time. The returned user row is then applied to ServerData, the same path the end and
 * hybrid steps take.
 */
using System;
using System.Collections;
using UnityEngine;

public class TutorialProgressTutorialAPI : BaseAPI {
	private static readonly string END_POINT =
		"/tutorial/progress/tutorial";
	
	//============================================================
	public class Request
	{
		/// <summary>
		/// Sent unchanged as the packed body; zero unless a caller sets it.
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
		
		// END_POINT plus a slash gives "/tutorial/progress/tutorial/", which makeURL then turns
		// into the full address.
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
			
			var userData = calvonor.SingletonMono<ServerData>.instance.userData;
			userData.applyDbData(data.user);
		}
		Debug.Log( this+" ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
