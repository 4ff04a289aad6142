/*
 * Spends a growth item on field farmId through a GET with no body, then applies the returned field
 * and item records to ServerData. Unlike planting and harvesting, the reply carries no user
 * record, so userData is left unchanged.
 */
using UnityEngine;
using System.Collections;
using System;


/// <summary>
/// 畑に成長促進アイテムを使う。
/// アイテムを消費し、畑の成長終了時刻を早める。
/// </summary>
public class FarmItemGrowthAPI : BaseAPI
{
	/// 受け取りデータ
	public class Response : BaseAPI.ResponseBase
	{
		public DbFarmData farm;
		public DbItemData item;
	}

	private static readonly string END_POINT = "/farm/item/growth";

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
	/// Example: farmId 0 requests /farm/item/growth/0. There is no request body.
	/// </summary>
	protected override IEnumerator requestImpl() 
	{
		yield return StartCoroutine(requestGET( makeURL( END_POINT + "/" + farmId ), requestHeader ));
	}


	/// <summary>
	/// On an error result this stops at yield break, so state stays as it was and neither
	/// ServerData nor the clock is touched.
	/// </summary>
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
		// The field and the item stock are the only local data this call changes.
		localData.userGrowthData.applyDbData(data.farm);
		localData.userItemData.applyDbData(data.item);

		Debug.Log(this + " ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
