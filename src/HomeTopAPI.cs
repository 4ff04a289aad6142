/*
 * Loads the home screen by GET on /home/top/{resolutionId} and replaces most of ServerData from
 * the reply. That covers user data, notices, presents, banners, feature flags, slot and level
 * limits, and the list of unsent weekly rankings. Daily and permanent mission state is rebuilt
 * only when isUpdated finds every mission-related field present. onPostSuccess runs before any of
 * this, and the base-class retry flag is set.
 */
using UnityEngine;
using System.Collections;
using MsgPack;
using MsgPack.Serialization;

public class HomeTopAPI : BaseAPI
{
	private static readonly string END_POINT = "/home/top";

	public class Response : BaseAPI.ResponseBase
	{
		public DbUserData user;
		public DbMissionData mission_per;
		public DbMissionData mission_daily;
		public DbClearData[] quests_daily;
		public DbHarvestHistoryData[] harvest_histories_daily;
		public DbMissionAchievementData[] mission_achieved_daily;
		public DbPresentData[] presents;
		public DbNoticeData[] notices;
		public DbNoticeEntityData[] notice_entities;
		public bool is_enable_lobi;
		public bool is_enable_lobi_ranking;
		public bool is_enable_banner;
		public bool is_enable_tapjoy;
		public int[] unsent_ranking_weeklies;
		public int limit_card_slot;
		public int max_user_lv;
		public DbBannerData[] banner_data;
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
		m_IsRetry = true;
	}

	protected override IEnumerator requestImpl()
	{
		yield return StartCoroutine(requestGET(BaseAPI.makeURL(END_POINT + "/" + GlobalDefine.resolutionId), requestHeader));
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
		// If the server omits any of these fields, for example when mission_daily comes back null,
		// then dailyAchievementData, dailyMissionClearData and achievementData all keep their
		// previous values while the rest of the reply is still applied.
		if (isUpdated (data))
		{
			localData.dailyAchievementData = new DailyAchievementData(data.mission_daily, data.harvest_histories_daily, data.quests_daily);
			localData.dailyMissionClearData.regenerateDbData(data.mission_achieved_daily);
			localData.achievementData.applyDbMission(data.mission_per);
		}

		// These three holders are built new from each reply and replace the previous holder
		// objects.
		localData.noticeData = new NoticeHolder(data.notice_entities, data.notices);
		localData.presentBox = new PresentBox(data.presents);
		localData.bannerData = new BannerHolder(data.banner_data);
		
		// Feature switches and limits come from the server on every home load and overwrite
		// whatever configData held.
		localData.configData.isEnableLobi = data.is_enable_lobi;
		localData.configData.isEnableLobiRanking = data.is_enable_lobi_ranking;
		localData.configData.isEnableBanner = data.is_enable_banner;
		localData.configData.isEnableTapJoy = data.is_enable_tapjoy;
		localData.configData.limitCardSlot = data.limit_card_slot;
		localData.configData.maxUserLv = data.max_user_lv;
		
		localData.rankingData.unsentRankingWeeklies = data.unsent_ranking_weeklies;
		Debug.Log(this + " [" + data.result + "] : " + data.unsent_ranking_weeklies.Length);
		state = State.SUCCESS;
	}

	/// <summary>
	/// Returns true only when all five mission, quest and harvest fields are non-null; a single
	/// null makes the callback skip the mission rebuild.
	/// </summary>
	private bool isUpdated(Response response)
	{
		if (response.mission_per == null)				{ return false; }
		if (response.mission_daily == null)				{ return false; }
		if (response.mission_achieved_daily == null)	{ return false; }
		if (response.quests_daily == null)				{ return false; }
		if (response.harvest_histories_daily == null)	{ return false; }
		return true;
	}
}
