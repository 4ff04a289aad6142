/*
 * Loads title screen settings with a GET. After a valid result and the onPostSuccess call, it sets
 * the clock from server_at and copies the tapjoy flag, card slot limit and max user level into
 * ServerData.configData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TitleTopAPI : BaseAPI
{
	private static readonly string END_POINT = "/title/top";

	public class Response : BaseAPI.ResponseBase
	{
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
			// The callback fires before the clock and config are updated, so it must read these
			// values from the response itself.
			this.onPostSuccess(data);
		}

		//==========//
		//更新処理
		//==========//
		TimeManager.instance.now = System.DateTime.Parse(data.server_at);

		var serverData = ServerData.instance;
		// These are the same three config fields ShopTopAPI writes, so the later of the two
		// responses wins.
		serverData.configData.isEnableTapJoy = data.is_enable_tapjoy;
		serverData.configData.limitCardSlot = data.limit_card_slot;
		serverData.configData.maxUserLv = data.max_user_lv;

		Debug.Log(this + " [" + data.result + "] : " + data.is_enable_tapjoy);
		this.state = State.SUCCESS;
	}
}
