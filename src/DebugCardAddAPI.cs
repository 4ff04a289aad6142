/*
 * Debug helper that POSTs card entity ids to the debug add endpoint. On an accepted result code it
 * passes the response to the caller and applies the returned user data and cards to the shared
 * client state. Awake registers callbackSuccess as the success handler.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// カード追加
/// （デバッグ機能）
/// </summary>
public class DebugCardAddAPI : BaseAPI
{
	/// 送信データ
	public class Request
	{
		public int[] card_entity_ids;
	}

	/// 受け取りデータ
	public class Response : BaseAPI.ResponseBase
	{
		public DbUserData user;
		public DbCardData[] cards;
	}

	private static readonly string END_POINT = "/debug/card/add";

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
		Response data = packer.Unpack<Response>( www.bytes );
	    
    	// エラーの場合は終了
    	if (invalidSuccessCode( data.result )) { yield break; }

    	// 成功時の処理
    	if (m_OnPostSuccess != null) { m_OnPostSuccess(data); }
    	
    	// Unlike the non-debug card endpoints, this handler never reads server_at, so TimeManager
    	// keeps its previous time.
    	ServerData localData = ServerData.instance;
    	localData.userData.applyDbData(data.user);
    	// User data is applied before cards, and cards are merged through applyDbData rather than
    	// replacing the holder.
    	localData.userCardData.applyDbData(data.cards);
    	
    	Debug.Log(this + " ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
