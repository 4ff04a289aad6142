/*
 * Unlocks cards by sending their identifiers to the unlock endpoint as a MessagePack POST. If the
 * result code is accepted, the response goes to the caller first, and then the server time and
 * returned cards are written into the shared client state. Awake must run first, since it
 * registers callbackSuccess as the success handler.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// カードのロック解除。
/// サーバデータとローカルデータに反映される。
/// </summary>
public class CardUnlockAPI : BaseAPI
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

	private static readonly string END_POINT = "/card/unlock";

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
		// A result rejected by invalidSuccessCode ends the coroutine below without setting state
		// to SUCCESS and leaves local data unchanged.
		Response data = packer.Unpack<Response>( www.bytes );
	    
    	// エラーの場合は終了
    	if (invalidSuccessCode( data.result )) { yield break; }
    	
    	// 成功時の処理
    	if (m_OnPostSuccess != null) { m_OnPostSuccess(data); }

    	TimeManager.instance.now = DateTime.Parse( data.server_at );
    	
    	ServerData localData = ServerData.instance;
    	// Same merge path as CardLockAPI: cards pass through applyDbData on the existing holder
    	// instead of replacing it.
    	localData.userCardData.applyDbData(data.cards);
    	
    	Debug.Log(this + " ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
