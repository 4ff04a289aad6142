/*
 * Harvests a farm field with a GET to the harvest endpoint for farmId, sending no body. Once the
 * reply's result passes invalidSuccessCode, it runs onPostSuccess and copies the updated user,
 * field, card and card book into ServerData. The two harvest-history arrays are passed to the per
 * and daily achievement data. An error result ends callbackSuccess before state becomes SUCCESS,
 * so nothing local changes.
 */
using UnityEngine;
using System.Collections;
using System;


/// <summary>
/// 畑の刈取り。
/// 畑のカードを所持カードに加え、畑を空にする。
/// </summary>
public class FarmHarvestAPI : BaseAPI
{
	/// 受け取りデータ
	public class Response : BaseAPI.ResponseBase
	{
		public DbUserData user;
		public DbFarmData farm;
		public DbCardData card;
		public DbCardBookData card_book;
		public DbHarvestHistoryData[] harvest_histories_per;
		public DbHarvestHistoryData[] harvest_histories_daily;
	}

	private static readonly string END_POINT = "/farm/harvest";

	protected int m_FarmId;
	public int farmId
	{
		get { return m_FarmId; }
		set { m_FarmId = value; }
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

	/// <summary>
	/// Example: farmId 0 requests /farm/harvest/0. There is no request body.
	/// </summary>
	protected override IEnumerator requestImpl() 
	{
		yield return StartCoroutine(requestGET( makeURL( END_POINT + "/" + farmId ), requestHeader ));
	}


	private IEnumerator callbackSuccess( WWW www )
	{
		MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
		Response data = packer.Unpack<Response>( www.bytes );

		// エラーの場合は終了
		if (invalidSuccessCode( data.result )) { yield break; }

		// 成功時の処理
		if (m_OnPostSuccess != null) { m_OnPostSuccess(data); }

		// This runs after onPostSuccess, so the caller's handler sees the clock and ServerData
		// from before this harvest.
		TimeManager.instance.now = DateTime.Parse( data.server_at );

		ServerData localData = ServerData.instance;
		localData.userData.applyDbData(data.user);
		localData.userGrowthData.applyDbData(data.farm);
		// A new card is appended at the end of the list, where the harvest screen reads it.
		localData.userCardData.applyDbData(data.card);
		localData.userCardBookData.applyDbData(data.card_book);
		// Each achievement holder gets its own whole array: the per array goes to achievementData
		// and the daily array goes to dailyAchievementData.
		localData.achievementData.regenerateDbHarvest(data.harvest_histories_per);
		localData.dailyAchievementData.regenerateDbHarvest(data.harvest_histories_daily);

		Debug.Log(this + " ["+data.result+"] : " + data.card.card_entity_id);
		state = State.SUCCESS;
	}
}
