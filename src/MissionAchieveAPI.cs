/*
 * Reports achieved missions by POSTing a packed Request of per-mission and daily achievements to
 * /mission/achieve/. On success the user data is applied, the item and seed holders are replaced
 * with new ones built from the reply, and both the permanent and daily mission clear records are
 * regenerated. The nested Present and Achievement types describe each achieved mission and the
 * rewards sent with it.
 */
using UnityEngine;
using System.Collections;
using MsgPack;
using MsgPack.Serialization;

public class MissionAchieveAPI : BaseAPI
{
	private static readonly string END_POINT = "/mission/achieve";

	public class Request
	{
		public Achievement[] achievements_per;
		public Achievement[] achievements_daily;
	}

	public class Response : BaseAPI.ResponseBase
	{
		public DbUserData user;
		public DbItemData[] items;
		public DbSeedData[] seeds;
		public DbMissionAchievementData[] mission_achieved_per;
		public DbMissionAchievementData[] mission_achieved_daily;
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
		yield return StartCoroutine(requestPOST(BaseAPI.makeURL(END_POINT + "/"), postData, requestHeader));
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
		// The other APIs here call applyDbData on the existing holders, but items and seeds get
		// fresh ItemHolder and SeedHolder objects, so code holding a reference to the old holders
		// keeps stale data.
		localData.userItemData = new ItemHolder(data.items);
		localData.userSeedData = new SeedHolder(data.seeds);
		localData.missionClearData.regenerateDbData(data.mission_achieved_per);
		localData.dailyMissionClearData.regenerateDbData(data.mission_achieved_daily);
		Debug.Log(this + " [" + data.result + "]\n");
		state = State.SUCCESS;
	}

	public class Present
	{
		public string title;
		public string description;
		public HttpItemData item;

		/// <summary>
		/// Wraps the category, entity id and count into one HttpItemData so the reward packs as a
		/// nested item.
		/// </summary>
		public Present(string title, string desc, int categoryId, int itemEntityId, int count)
		{
			this.title = title;
			this.description = desc;
			this.item = new HttpItemData(categoryId, itemEntityId, count);
		}
	}

	public class Achievement
	{
		public int mission_entity_id;
		public Present[] presents;
	}
}
