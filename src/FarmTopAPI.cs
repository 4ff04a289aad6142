/*
 * Loads the initial farm screen data with a GET to the top endpoint, which takes no farmId. On a
 * successful result, callbackSuccess runs onPostSuccess and sets the clock. It then replaces the
 * present box and notice holder with new objects built from the reply's arrays, and stores the
 * card slot limit and maximum user level in configData.
 */
using UnityEngine;
using System.Collections;
using System;


/// <summary>
/// 畑・画面の初期データ取得。
/// サーバデータとローカルデータに反映される。
/// </summary>
public class FarmTopAPI : BaseAPI
{
	/// 受け取りデータ
	public class Response : BaseAPI.ResponseBase
	{
		public DbPresentData[] presents;
		public DbNoticeData[] notices;
		public DbNoticeEntityData[] notice_entities;
		public int limit_card_slot;
		public int max_user_lv;
	}

	private static readonly string END_POINT = "/farm/top";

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
		// This is set after base.Awake, so it overrides whatever base.Awake assigns; the other
		// farm calls shown here leave m_IsRetry alone.
		m_IsRetry = true;
	}

	protected override IEnumerator requestImpl() 
	{
		yield return StartCoroutine(requestGET( makeURL( END_POINT ), requestHeader ));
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
		// Both holders are replaced rather than updated, so any present or notice missing from the
		// reply is gone locally.
		localData.presentBox = new PresentBox(data.presents);
		localData.noticeData = new NoticeHolder(data.notice_entities, data.notices);
		// The card cap warning on harvest compares against limitCardSlot.
		localData.configData.limitCardSlot = data.limit_card_slot;
		localData.configData.maxUserLv = data.max_user_lv;

		Debug.Log(this + " ["+data.result+"]");
		state = State.SUCCESS;
	}
}
