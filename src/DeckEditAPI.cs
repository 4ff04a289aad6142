/*
 * Saves edited decks by POSTing them with the last used deck id as MessagePack. On an accepted
 * result code it passes the response to the caller, then refreshes server time, deck data and user
 * data from the reply. Awake registers callbackSuccess as the success handler.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// デッキ編集。
/// サーバデータとローカルデータに反映される。
/// </summary>
public class DeckEditAPI : BaseAPI
{
	/// 送信データ
	public class Request
	{
		public int last_used_deck_id;
		public DbDeckData[] decks;
	}

	/// 受け取りデータ
	public class Response : BaseAPI.ResponseBase
	{
		public DbUserData user;
		public DbDeckData[] decks;
	}

	private static readonly string END_POINT = "/deck/edit";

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

    	// DateTime.Parse throws on a server_at it cannot parse. That would stop the coroutine
    	// after the caller's callback but before deck and user data are applied.
    	TimeManager.instance.now = DateTime.Parse( data.server_at );
    	
    	ServerData localData = ServerData.instance;
    	localData.userDeckData.applyDbDeckData(data.decks);
    	localData.userData.applyDbData(data.user);
    	
    	Debug.Log(this + " ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
