/*
 * Debug helper that POSTs card entity ids to raise harvest counts. On an accepted result code it
 * hands the response to the caller and rebuilds both achievement holders' harvest histories from
 * the returned lists. Awake registers callbackSuccess as the success handler.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 収穫回数の増加。
/// </summary>
public class DebugPushUpHarvestCountAPI : BaseAPI
{
	/// 送信データ
	public class Request
	{
		public int[] card_entity_ids;
	}

	/// 受け取りデータ
	public class Response : BaseAPI.ResponseBase
	{
		public DbHarvestHistoryData[] harvest_histories_per;
		public DbHarvestHistoryData[] harvest_histories_daily;
	}

	private static readonly string END_POINT = "/debug/harvest/push_up";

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
		// An invalid result code ends the coroutine without setting state, so neither achievement
		// holder is touched.
		Response data = packer.Unpack<Response>( www.bytes );
	    
    	// エラーの場合は終了
    	if (invalidSuccessCode( data.result )) { yield break; }
    	
    	// 成功時の処理
    	if (m_OnPostSuccess != null) { m_OnPostSuccess(data); }

    	ServerData localData = ServerData.instance;
    	// regenerateDbHarvest receives only harvest history rather than mission data. Per
    	// histories feed achievementData and daily histories feed dailyAchievementData.
    	localData.achievementData.regenerateDbHarvest(data.harvest_histories_per);
    	localData.dailyAchievementData.regenerateDbHarvest(data.harvest_histories_daily);
    	
    	Debug.Log(this + " ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
