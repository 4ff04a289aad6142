/*
 * Plants a seed in a farm field by packing requestData with MsgPack and posting it to the growth
 * endpoint for the chosen farmId. Awake registers callbackSuccess with the base class, which hands
 * it the reply. callbackSuccess unpacks the Response and stops on an error code. Otherwise it runs
 * onPostSuccess, syncs the clock to the server and writes the user, farm and seed data into
 * ServerData. Set farmId and requestData before the request runs.
 */
using UnityEngine;
using System.Collections;
using System;


/// <summary>
/// 畑に種を植える。
/// 種と水・肥料を消費し、畑の成長を開始する。
/// </summary>
public class FarmGrowthAPI : BaseAPI
{
	/// 送信データ
	public class Request
	{
		/// <summary>
		/// requestImpl packs every field exactly as it is set, and none of them is checked or
		/// filled in here.
		/// </summary>
		public int seed_entity_id;
		public int card_entity_id;
		public int card_level_cap;
		public int cost_water;
		public int cost_manure;
		/// <summary>
		/// Seconds from now until the field is ready to harvest.
		/// </summary>
		public int growth_time;
	}

	/// 受け取りデータ
	public class Response : BaseAPI.ResponseBase
	{
		public DbUserData user;
		public DbFarmData farm;
		public DbSeedData seed;
	}

	private static readonly string END_POINT = "/farm/growth";

	protected int m_FarmId;
	public int farmId
	{
		get { return m_FarmId; }
		set { m_FarmId = value; }
	}

	private Request m_RequestData;
	public Request requestData
	{
		get { return m_RequestData; }
		set { m_RequestData = value; }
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
		// callbackSuccess becomes the base class's success handler, and nothing else in this class
		// calls it.
		onSuccess = callbackSuccess;
	}

	/// <summary>
	/// Example: farmId 0 posts to /farm/growth/0.
	/// </summary>
	protected override IEnumerator requestImpl() 
	{
		MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
		byte[] postData = packer.Pack(requestData);

		yield return StartCoroutine(requestPOST( makeURL( END_POINT + "/" + farmId ), postData, requestHeader ));
	}


	private IEnumerator callbackSuccess( WWW www )
	{
		MsgPack.ObjectPacker packer = new MsgPack.ObjectPacker();
		Response data = packer.Unpack<Response>( www.bytes );

		// エラーの場合は終了
		if (invalidSuccessCode( data.result )) { yield break; }

		// 成功時の処理
		if (m_OnPostSuccess != null) { m_OnPostSuccess(data); }

		// onPostSuccess has already run at this point, so the caller saw ServerData and the clock
		// as they were before this reply.
		TimeManager.instance.now = DateTime.Parse( data.server_at );

		ServerData localData = ServerData.instance;
		// Water and manure spent, the planted field and the seed count left.
		localData.userData.applyDbData(data.user);
		localData.userGrowthData.applyDbData(data.farm);
		localData.userSeedData.applyDbData(data.seed);

		Debug.Log(this + " ["+data.result+"]\n");
		state = State.SUCCESS;
	}
}
