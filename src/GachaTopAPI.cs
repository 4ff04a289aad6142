/*
 * Fetches the gacha top screen by GET on /gacha/top and refreshes shared ServerData from it. The
 * present box and notice holder are rebuilt, and the card-slot limit and max user level are copied
 * into configData. The gacha list itself is not stored locally, so callers get it only through
 * onPostSuccess, which runs before ServerData changes.
 */
using UnityEngine;
using System.Collections;
using MsgPack;
using MsgPack.Serialization;

public class GachaTopAPI : BaseAPI
{
	private static readonly string END_POINT = "/gacha/top";

	public class Response : BaseAPI.ResponseBase
	{
		public DbGachaData[] gachas;
		public DbPresentData[] presents;
		public DbNoticeData[] notices;
		public DbNoticeEntityData[] notice_entities;
		public int limit_card_slot;
		public int max_user_lv;
	}

	protected System.Action<Response> m_OnPostSuccess;

	public System.Action<Response> onPostSuccess
	{
		set { m_OnPostSuccess = value; }
		get { return m_OnPostSuccess; }
	}

	protected override void Awake()
	{
		base.Awake();
		onSuccess = callbackSuccess;
		// Only the read-style calls in this document (the top screens and notice opening) set this
		// base-class flag.
		m_IsRetry = true;
	}

	protected override IEnumerator requestImpl()
	{
		yield return StartCoroutine(requestGET(BaseAPI.makeURL(END_POINT), requestHeader));
	}

	private IEnumerator callbackSuccess(WWW www)
	{
		ObjectPacker packer = new ObjectPacker();
		var data = packer.Unpack<Response>(www.bytes);
		if (invalidSuccessCode(data.result)) { yield break; }
		if (onPostSuccess != null) { onPostSuccess(data); }
		calvonor.SingletonMono<TimeManager>.instance.now = System.DateTime.Parse(data.server_at);
		var localData = calvonor.SingletonMono<ServerData>.instance;
		localData.presentBox = new PresentBox(data.presents);
		localData.noticeData = new NoticeHolder(data.notice_entities, data.notices);
		localData.configData.limitCardSlot = data.limit_card_slot;
		localData.configData.maxUserLv = data.max_user_lv;

		var s = "";
		// Builds one tab-indented "id : title" line per gacha for the log; an empty list logs just
		// the result.
		for (var i = 0; i < data.gachas.Length; i++)
		{
			var gacha = data.gachas[i];
			s += "\t" + gacha.gacha_id + " : " + gacha.title + "\n";
		}
		Debug.Log(this + " [" + data.result + "]\n" + s);
		state = State.SUCCESS;
	}
}
