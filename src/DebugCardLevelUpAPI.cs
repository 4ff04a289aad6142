/*
 * Debug helper that triggers a card level-up with a bodiless GET. On an accepted result code it
 * hands the response to the caller, replaces the local card holder with the returned cards and
 * updates card book data. Awake registers callbackSuccess as the success handler.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// カードの強化。
/// </summary>
public class DebugCardLevelUpAPI : BaseAPI
{
	/// 受け取りデータ
	public class Response : BaseAPI.ResponseBase
	{
		public DbCardData[] cards;
		public DbCardBookData[] card_books;
	}

	private static readonly string END_POINT = "/debug/card/level_up";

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
		// Although no body is sent, the URL still ends in "/", matching the POST endpoints.
		yield return StartCoroutine(requestGET( makeURL( END_POINT + "/" ), requestHeader ));
	}

	
	private IEnumerator callbackSuccess( WWW www )
	{
		MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
		Response data = packer.Unpack<Response>( www.bytes );
	    
    	// エラーの場合は終了
    	if (invalidSuccessCode( data.result )) { yield break; }
    	
    	// 成功時の処理
    	if (m_OnPostSuccess != null) { m_OnPostSuccess(data); }

    	ServerData localData = ServerData.instance;
    	localData.userCardData = new CardHolder(data.cards);
    	localData.userCardBookData.updateDbData(data.card_books);
    	
    	Debug.Log(this + " ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
