/*
 * Sells cards by POSTing their ids together with water and manure amounts as MessagePack. On an
 * accepted result code it passes the response to the caller, then refreshes server time, the card
 * holder, user data and both mission sets in the shared client state. Awake registers
 * callbackSuccess as the success handler before any request runs.
 */
using UnityEngine;
using System.Collections;
using System;


/// <summary>
/// カードの売却 。
/// サーバデータとローカルデータに反映される。
/// </summary>
public class CardSellAPI : BaseAPI
{
	/// 送信データ
	public class Request
	{
		public string[] sell_card_ids;
		public int water;
		public int manure;
	}

	/// 受け取りデータ
	public class Response : BaseAPI.ResponseBase
	{
		public DbUserData user;
		public DbCardData[] cards;
		public DbMissionData mission_per;
		public DbMissionData mission_daily;
	}

	private static readonly string END_POINT = "/card/sell";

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

    	TimeManager.instance.now = DateTime.Parse( data.server_at );
    	
    	ServerData localData = ServerData.instance;
    	// Unlike lock and unlock, the card holder is rebuilt from this response's cards rather
    	// than updated, so the local card list becomes whatever this reply contains.
    	localData.userCardData = new CardHolder(data.cards);
    	localData.userData.applyDbData(data.user);
    	localData.achievementData.applyDbMission(data.mission_per);
    	localData.dailyAchievementData.applyDbMission(data.mission_daily);
    	
    	Debug.Log(this + " ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
