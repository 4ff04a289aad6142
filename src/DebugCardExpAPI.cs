/*
 * Debug helper that POSTs card ids and experience values to the debug exp endpoint. On an accepted
 * result code it hands the response to the caller, replaces the local card holder with the
 * returned cards and updates card book data. Awake registers callbackSuccess as the success
 * handler.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// カードの経験値付与。
/// </summary>
public class DebugCardExpAPI : BaseAPI
{
	/// 送信データ
	public class Request
	{
		public string[] card_ids;
		public int[] exps;
	}

	/// 受け取りデータ
	public class Response : BaseAPI.ResponseBase
	{
		public DbCardData[] cards;
		public DbCardBookData[] card_books;
	}

	private static readonly string END_POINT = "/debug/card/exp";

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

    	// No server time update happens in this handler, unlike the lock, sell, top and deck
    	// endpoints.
    	ServerData localData = ServerData.instance;
    	// The card holder is replaced by one built from the returned cards, while card book
    	// entries go through updateDbData on the existing book data.
    	localData.userCardData = new CardHolder(data.cards);
    	localData.userCardBookData.updateDbData(data.card_books);
    	
    	Debug.Log(this + " ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
