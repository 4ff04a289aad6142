/*
 * Buys a shop item with in-game currency by POSTing the packed item and price to the buy-item path
 * plus the shop item id, using the plain request header. On a valid result it calls onPostSuccess
 * first. It then syncs the clock to server_at and refreshes the user, item and seed data from the
 * response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopBuyItemAPI : BaseAPI
{
	private static readonly string END_POINT = "/shop/buy/item";

	protected int m_ShopItemEntityId;

	public int shopItemEntityId { get { return this.m_ShopItemEntityId; } set { this.m_ShopItemEntityId = value; } }

	private Request m_RequestData;

	public Request requestData { get { return this.m_RequestData; } set { this.m_RequestData = value; } }

	public class Request
	{
		public HttpItemData item;
		public int price;
	}

	public class Response : BaseAPI.ResponseBase
	{
		public DbUserData user;
		public DbItemData[] items;
		public DbSeedData[] seeds;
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
	}

	protected override IEnumerator requestImpl()
	{
		var packer = new MsgPack.ObjectPacker();
		var postData = packer.Pack(this.requestData);

		yield return base.StartCoroutine(this.requestPOST(BaseAPI.makeURL(END_POINT + "/" + this.shopItemEntityId), postData, BaseAPI.requestHeader));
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
			// Runs before any local update, so the callback sees the pre-purchase ServerData.
			this.onPostSuccess(data);
		}

		//==========//
		//更新処理
		//==========//
		TimeManager.instance.now = DateTime.Parse(data.server_at);

		// If server_at failed to parse just above, the exception stops the handler before any of
		// these updates.
		var serverData = ServerData.instance;

		var userData = serverData.userData;
		userData.applyDbData(data.user);

		// The item and seed holders are replaced with new ones built from the returned arrays, not
		// merged into the old ones.
		serverData.userItemData = new ItemHolder(data.items);

		serverData.userSeedData = new SeedHolder(data.seeds);

		Debug.Log(this + " [" + data.result + "]" + "\n");
		this.state = State.SUCCESS;
	}
}
