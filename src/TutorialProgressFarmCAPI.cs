/*
 * Posts the farm_c tutorial step with a packed Request. callbackSuccess, set as the success
 * handler in Awake, unpacks the reply and bails out on a rejected code. Otherwise it calls
 * onPostSuccess, applies the returned user row to ServerData and sets SUCCESS.
 */
using System;
using System.Collections;
using UnityEngine;

public class TutorialProgressFarmCAPI : BaseAPI {
	private static readonly string END_POINT =
		"/tutorial/progress/farm_c";
	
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
			// Called before ServerData is updated, so the handler gets the reply while local user
			// data still holds its earlier values.
			onPostSuccess(data);
		}
		var localData = calvonor.SingletonMono<ServerData>.instance;
		localData.userData.applyDbData(data.user);
		Debug.Log( this+" ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
