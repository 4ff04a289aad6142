/*
 * Asks the server whether a shop item may be bought for a given age type, using a GET whose path
 * carries both values. The is_enable_purchase answer is handed to onPostSuccess. The flag is only
 * logged here and is not stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopCheckPurchaseAPI : BaseAPI
{
	private static readonly string END_POINT = "/shop/check/purchase";

	protected int m_ShopItemEntityId;
	protected int m_AgeType;

	public int shopItemEntityId { get { return this.m_ShopItemEntityId; } set { this.m_ShopItemEntityId = value; } }
	public int ageType { get { return this.m_AgeType; } set { this.m_AgeType = value; } }

	public class Response : BaseAPI.ResponseBase
	{
		public bool is_enable_purchase;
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
		// The inherited retry flag is turned on for this read-only check, while the purchase POSTs
		// leave it at the base default.
		this.m_IsRetry = true;
	}

	protected override IEnumerator requestImpl()
	{
		// For shopItemEntityId 12 and ageType 2, the path passed to makeURL is
		// /shop/check/purchase/12/2.
		yield return base.StartCoroutine(this.requestGET(BaseAPI.makeURL(END_POINT + "/" + this.shopItemEntityId + "/" + this.ageType), BaseAPI.requestHeader));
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
		TimeManager.instance.now = DateTime.Parse(data.server_at);

		Debug.Log(this + " [" + data.result + "] : " + data.is_enable_purchase);
		this.state = State.SUCCESS;
	}
}
