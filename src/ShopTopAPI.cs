/*
 * Loads the shop top screen data with a plain GET. After a valid result and the onPostSuccess
 * call, it syncs the clock to server_at, rebuilds the present box and notices, and copies three
 * config values into ServerData.configData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopTopAPI : BaseAPI
{
	private static readonly string END_POINT = "/shop/top";

	public class Response : BaseAPI.ResponseBase
	{
		public DbPresentData[] presents;
		public DbNoticeData[] notices;
		public DbNoticeEntityData[] notice_entities;
		public bool is_enable_tapjoy;
		public int limit_card_slot;
		public int max_user_lv;
	}



	protected System.Action<Response> m_OnPostSuccess;
	public System.Action<Response> onPostSuccess
	{
		get { return m_OnPostSuccess; }
		set { this.m_OnPostSuccess = value; }
	}



	protected override void Awake()
	{
		base.Awake();
		this.onSuccess = callbackSuccess;
		this.m_IsRetry = true;
	}

	protected override IEnumerator requestImpl()
	{
		yield return base.StartCoroutine(this.requestGET(BaseAPI.makeURL(END_POINT), BaseAPI.requestHeader));
	}

	IEnumerator callbackSuccess(WWW www)
	{
		var packer = new MsgPack.ObjectPacker();
		var data = packer.Unpack<Response>(www.bytes);

		//==========//
		//無効なレスポンス
		//==========//
		if (this.invalidSuccessCode(data.result)) {
			yield break;
		}

		//==========//
		//成功コールバック実行
		//==========//
		if (this.onPostSuccess != null) {
			this.onPostSuccess(data);
		}

		//==========//
		//更新処理
		//==========//
		TimeManager.instance.now = System.DateTime.Parse(data.server_at);

		var serverData = ServerData.instance;
		// Presents and notices are replaced wholesale with new holders built from the response
		// arrays.
		serverData.presentBox = new PresentBox(data.presents);
		// NoticeHolder takes notice_entities first and notices second, the reverse of their order
		// in Response.
		serverData.noticeData = new NoticeHolder(data.notice_entities, data.notices);
		// These are the same three config fields that TitleTopAPI writes, so whichever request
		// finishes last sets them.
		serverData.configData.isEnableTapJoy = data.is_enable_tapjoy;
		serverData.configData.limitCardSlot = data.limit_card_slot;
		serverData.configData.maxUserLv = data.max_user_lv;

		Debug.Log(this + " [" + data.result + "]");
		this.state = State.SUCCESS;
	}
}
