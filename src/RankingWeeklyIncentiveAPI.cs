/*
 * Claims a weekly ranking reward by POSTing the packed Request to /ranking/weekly/{rankingId} with
 * an extra verifier header. On success the user, card, item, seed and card-book data in ServerData
 * are updated. The incentives list is not stored locally and is available only to onPostSuccess,
 * which runs before those updates.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using MsgPack;
using MsgPack.Serialization;

public class RankingWeeklyIncentiveAPI : BaseAPI
{
	private static readonly string END_POINT = "/ranking/weekly";

	public class Request
	{
		public int ranking;
	}

	public class Response : BaseAPI.ResponseBase
	{
		public DbUserData user;
		public DbCardData[] cards;
		public DbItemData[] items;
		public DbSeedData[] seeds;
		public DbCardBookData[] card_books;
		public HttpItemData[] incentives;
	}

	protected int m_RankingId;
	
	public int rankingId
	{
		set { m_RankingId = value; }
		get { return m_RankingId; }
	}

	private Request m_RequestData;

	public Request requestData
	{
		set { m_RequestData = value; }
		get { return m_RequestData; }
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
	}

	protected override IEnumerator requestImpl()
	{
		ObjectPacker packer = new ObjectPacker();
		byte[] postData = packer.Pack(requestData);
		// requestData and rankingId must both be set before the request, since each goes into the
		// verifier and rankingId also goes into the URL.
		var header = requestHeader;
		// The ranking from the body comes first and rankingId second, and calcVerifier receives
		// them in this order along with the header.
		var hashList = new List<object>();
		hashList.Add(requestData.ranking);
		hashList.Add(rankingId);
		// The verifier is added to the same header object that is then sent, so it must be added
		// before requestPOST starts.
		header.Add("verifier", calcVerifier(header, hashList));
		yield return StartCoroutine(requestPOST(BaseAPI.makeURL(END_POINT + "/" + rankingId), postData, header));
	}

	private IEnumerator callbackSuccess(WWW www)
	{
		ObjectPacker packer = new ObjectPacker();
		var data = packer.Unpack<Response>(www.bytes);
		if (invalidSuccessCode(data.result)) { yield break; }
		if (onPostSuccess != null) { onPostSuccess(data); }
		calvonor.SingletonMono<TimeManager>.instance.now = System.DateTime.Parse(data.server_at);
		var localData = calvonor.SingletonMono<ServerData>.instance;
		//override local data with just fetched data
		//all server data are complete-overwrite. DO NOT OVERWRITE from partial data as like missions.
		localData.userData.applyDbData(data.user);
		localData.userCardData.applyDbData(data.cards);
		localData.userItemData.applyDbData(data.items);
		localData.userSeedData.applyDbData(data.seeds);
		localData.userCardBookData.applyDbData(data.card_books);
		Debug.Log(this + " [" + data.result + "]");
		state = State.SUCCESS;
	}
}
