/*
 * Creates the tutorial's starting state by POSTing the chosen name and the starting card and seed
 * ids. It then applies the returned user, deck, seed, card and card book to ServerData and stores
 * the server's user name in the local save. The onPostSuccess callback and the clock sync from
 * server_at both happen before those updates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialProgressCreateAPI : BaseAPI
{
	private static readonly string END_POINT = "/tutorial/progress/create";

	private Request m_RequestData;

	public Request requestData { get { return this.m_RequestData; } set { this.m_RequestData = value; } }

	public class Request
	{
		public string user_name;
		public int card_entity_id;
		public int card_level_cap;
		public int seed_entity_id;
	}



	public class Response : BaseAPI.ResponseBase
	{
		public DbUserData user;
		public DbCardData card;
		public DbSeedData seed;
		public DbDeckData deck;
		public DbCardBookData card_book;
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

		yield return base.StartCoroutine(this.requestPOST(BaseAPI.makeURL(END_POINT + "/"), postData, BaseAPI.requestHeader));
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

		var localData = ServerData.instance;
		localData.userData.applyDbData(data.user);
		// The returned deck is applied to whatever deck userDeckData returns for its deck_id,
		// rather than being added.
		localData.userDeckData.getDeckData(data.deck.deck_id).applyDbData(data.deck);
		localData.userSeedData.applyDbData(data.seed);
		localData.userCardData.applyDbData(data.card);
		localData.userCardBookData.applyDbData(data.card_book);

		//セーブ
		var saveData = SaveManager.instance;
		// The local name comes from the server's user record, not from the user_name that was
		// sent.
		saveData.localUserData.userName = data.user.name;
		// save() and saveUserData() run in this order, after every ServerData update.
		saveData.save();
		saveData.saveUserData();

		Debug.Log(this + " [" + data.result + "]" + "\n");
		this.state = State.SUCCESS;
	}
}
