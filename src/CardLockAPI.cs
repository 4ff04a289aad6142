/*
 * Locks cards by sending their identifiers to the lock endpoint as a MessagePack POST. If the
 * result code is accepted, the decoded response goes to the caller first, and then the server time
 * and returned cards are written into the shared client state. Awake must run before any request,
 * because it registers callbackSuccess as the base class's success handler.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// カードのロック。
/// サーバデータとローカルデータに反映される。
/// </summary>
public class CardLockAPI : BaseAPI
{
	/// 送信データ
	public class Request
	{
		public string[] cards;
	}

	/// 受け取りデータ
	public class Response : BaseAPI.ResponseBase
	{
		public DbCardData[] cards;
	}

	private static readonly string END_POINT = "/card/lock";

	private Request m_RequestData;
	public Request requestData
	{
		get { return m_RequestData; }
		set { m_RequestData = value; }
	}

	protected Action<Response> m_OnPostSuccess;
	public Action<Response> onPostSuccess
	{
		get	{ return m_OnPostSuccess;	}
		set	{ m_OnPostSuccess = value;	}
	}

	protected override void Awake() 
	{ 
		base.Awake(); 
		onSuccess = callbackSuccess;
	}

	protected override IEnumerator requestImpl() 
	{
		MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
		byte[] postData = packer.Pack(requestData);

		yield return StartCoroutine(requestPOST( makeURL( END_POINT + "/" ), postData, requestHeader ));
	}

	
	private IEnumerator callbackSuccess( WWW www )
	{
		MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
		// If invalidSuccessCode rejects the result, the coroutine ends below without setting state
		// to SUCCESS and without touching local data.
		Response data = packer.Unpack<Response>( www.bytes );
	    
    	// エラーの場合は終了
    	if (invalidSuccessCode( data.result )) { yield break; }
    	
    	// 成功時の処理
    	if (m_OnPostSuccess != null) { m_OnPostSuccess(data); }

    	// The caller's onPostSuccess has already run at this point, so a listener still sees the
    	// time and card data from before this response.
    	TimeManager.instance.now = DateTime.Parse( data.server_at );
    	
    	ServerData localData = ServerData.instance;
    	// Returned cards go through the existing holder's applyDbData, while the sell, debug exp
    	// and debug level-up endpoints replace the whole holder.
    	localData.userCardData.applyDbData(data.cards);
    	
    	Debug.Log(this + " ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
