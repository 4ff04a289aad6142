/*
 * Debug helper that clears quests through a bodiless GET. On an accepted result code it passes the
 * response to the caller and rebuilds the per and daily achievement holders' clear data from the
 * returned lists. Awake registers callbackSuccess as the success handler.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// クエストのクリア。
/// </summary>
public class DebugQuestClearAPI : BaseAPI
{
	/// 受け取りデータ
	public class Response : BaseAPI.ResponseBase
	{
		public DbClearData[] quests_per;
		public DbClearData[] quests_daily;
	}

	private static readonly string END_POINT = "/debug/quest/clear";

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
    	// Per clears feed achievementData and daily clears feed dailyAchievementData, both through
    	// regenerateDbClear.
    	localData.achievementData.regenerateDbClear(data.quests_per);
    	localData.dailyAchievementData.regenerateDbClear(data.quests_daily);
    	
    	Debug.Log(this + " ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
